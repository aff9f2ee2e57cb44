/*
 * Empty ScriptableObject type with only a public parameterless constructor.
 */
using UnityEngine;

public class FTDLocator:ScriptableObject{ 
    public FTDLocator()
    {
    }
}
