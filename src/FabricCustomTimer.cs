/*
 * Gives Fabric unscaled time, so its timing ignores Time.timeScale.
 */
using UnityEngine;

using Fabric;

public class FabricCustomTimer : ICustomTimer
{
	public float Get()
	{
		return Time.unscaledTime;
	}
}
