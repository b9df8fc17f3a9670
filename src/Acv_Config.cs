/*
 * Settings flags that Acv_SaveManager stores as JSON in the config file.
 */
using UnityEngine;

public class Acv_Config
{
    public bool bSound;
    public bool bVibration;
}
