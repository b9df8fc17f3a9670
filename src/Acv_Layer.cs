/*
 * A product layer, holding its liquids in a list that starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Acv_Layer
{
    public List<Acv_Liquid> listLiquid = new List<Acv_Liquid>();
}
