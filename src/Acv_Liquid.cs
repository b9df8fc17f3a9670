/*
 * A layer's liquid: its name, r/g/b values and vertical scale.
 */
using UnityEngine;

public class Acv_Liquid
{
    public string strName;
    public double r;
    public double g;
    public double b;
    public double scaleY;
}
