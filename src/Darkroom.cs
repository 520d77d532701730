/*
 * Darkroom room that switches its materials between safelight and regular lighting. It locks its
 * entrance on each visit until Lux is freed. Freeing Lux saves the flag, turns the safelight on,
 * raises the minimum emission to zero and then notifies the mansion.
 */
using UnityEngine;

public class Darkroom : Room {
	public static Darkroom Instance { get; private set; }

	public Material[] SafeLitMaterials;

	public static Color SafeLightColor = new Color32(244, 66, 77, 255);
	
	public static Color RegularLightColor = Color.white;

	public Material DualLightBulbMaterial;

	public Texture[] DualLightBulbTextures;

	public NavigationArea Floor1NavArea;

	[SerializeField]
	private bool useSafeLight;

	public bool UseSafeLight
	{
		get { return useSafeLight; }

		set
		{
			foreach (var mat in SafeLitMaterials)
				mat.SetColor("_Tint", value ? SafeLightColor : RegularLightColor);

			// Texture index 1 is the safelight bulb and index 0 is the regular one.
			DualLightBulbMaterial.SetTexture("_MainTex", DualLightBulbTextures[value ? 1 : 0]);
			if (Application.isPlaying)
				ReflectProgress();
			useSafeLight = value;
		}
	}

	/// <summary>
	/// Before Lux is freed, materials start darker at -0.75. Afterwards MinEmission is 0, so the
	/// base emission stays 0 at every completion.
	/// </summary>
	protected override float MinEmission => SaveManager.GameState != null && SaveManager.GameState.MansionState.WasLuxFreed ? 0f : -0.75f;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
		UseSafeLight = false;
	}

	public override void OnAccessedFirstTime()
	{
		base.OnAccessedFirstTime();
		InteractionController.Instance.Enabled = true;
	}

	public override void OnAccessed()
	{
		base.OnAccessed();

		if (!SaveManager.MansionState.WasLuxFreed)
			AccessManager.LockAccess(NavigationAccessKey.DarkroomEntrance, true);
	}

	public override void ReflectProgress(float completion)
	{
		base.ReflectProgress(completion);
		// The bulb glows at 0.75 until Lux is freed and at 1.5 afterwards, whatever the
		// completion.
		DualLightBulbMaterial.SetFloat("_Emission", MinEmission < 0f ? 0.75f : 1.5f);
	}

	public void OnLuxFreed()
	{
		// Set before ReflectProgress so that MinEmission already reads 0 when the materials are
		// updated.
		SaveManager.GameState.MansionState.WasLuxFreed = true;
		UseSafeLight = true;
		ReflectProgress();
		
		Mansion.OnLuxFreed();
	}
}
