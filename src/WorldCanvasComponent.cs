/*
 * Subclasses AbstractMansionComponent without adding any members.
 */
using UnityEngine;
using C = GameColors;

public class WorldCanvasComponent : AbstractMansionComponent 
{
}
