/*
 * A combinable agent that adds an intensity value, with a default of 1.
 */
using UnityEngine;

public class Developer : ComboAgent
{
    public int intensity = 1;
    
}
