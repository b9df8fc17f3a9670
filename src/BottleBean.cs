/*
 * Plain pairing of a bottle name with an integer price.
 */
using UnityEngine;

public class BottleBean
{
	public string strName;
	public int iPrice;
}
