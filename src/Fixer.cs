/*
 * A combinable agent that adds nothing to ComboAgent's merging behaviour.
 */
using UnityEngine;

public class Fixer : ComboAgent
{

}
