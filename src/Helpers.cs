/*
 * Process-wide static holders for the shooter object, main camera and weapon position, plus
 * random-number helpers and grenade counts saved in PlayerPrefs. The grenade setters store 0 as -1
 * so the getters can tell a saved zero from a missing key, which PlayerPrefs.GetInt reports as 0
 * and the getters turn into 3.
 */
using UnityEngine;

public static class Helpers
{
	/// <summary>
	/// Null until the matching setter runs; each getter returns whatever was last stored.
	/// </summary>
	static GameObject shooter;
	static GameObject mainCameraGO;
	static Camera mainCamera;
	static GameObject weaponPoz;
	static System.Random random = new System.Random();

	public static int RandomNumber(int min, int max)
	{
		// Unity's int overload: max is exclusive, so (0, 3) yields 0, 1 or 2.
		return Random.Range(min, max);
	}
	/// <summary>
	/// Values are truncated to int, and the upper bound is exclusive. Example: (1.9, 4.7) yields 1,
	/// 2 or 3. One generator serves every call, so calls in the same clock tick still differ.
	/// </summary>
	public static float RandomNumber(float min, float max)
	{
		return random.Next((int)min, (int)max);
	}

	public static void SetShooter(GameObject avatar)
	{
		shooter = avatar;
    }

    /// <summary>
    /// Stores through the setters below, so a 0 is kept as -1 and reads back as 0.
    /// </summary>
    public static void SetBomb(string name, int i)
    {
        // Names other than these three are ignored; "Frag_Grenade" is saved under the key
        // FragGrenade.
        switch (name)
        {
            case "Flashbang":
                SetFlashbang(i);
                break;
            case "SmokeGrenade":
                SetSmokeGrenade(i);
                break;
            case "Frag_Grenade":
                SetFragGrenade(i);
                break;
        }
    }

    public static void SetFlashbang(int i)
    {
        if (i == 0)
        {
            i = -1;
        }
        PlayerPrefs.SetInt("Flashbang", i);
    }

    public static void SetSmokeGrenade(int i)
    {
        if (i == 0)
        {
            i = -1;
        }
        PlayerPrefs.SetInt("SmokeGrenade", i);
    }

    public static void SetFragGrenade(int i)
    {
        if (i == 0)
        {
            i = -1;
        }
        PlayerPrefs.SetInt("FragGrenade", i);
    }

    public static int GetFlashbang()
    {
        // A missing key reads 0 and becomes 3, a stored -1 becomes 0, and any other value passes
        // through; e.g. after SetFlashbang(0) this returns 0, while with no saved key it returns
        // 3.
        int param = PlayerPrefs.GetInt("Flashbang");
        if (param == 0)
        {
            param = 3;
        }
        if (param == -1)
        {
            param = 0;
        }
        return param;
    }

    public static int GetSmokeGrenade()
    {
        int param = PlayerPrefs.GetInt("SmokeGrenade");
        if (param == 0)
        {
            param = 3;
        }
        if (param == -1)
        {
            param = 0;
        }
        return param;
    }

    public static int GetFragGrenade()
    {
        int param = PlayerPrefs.GetInt("FragGrenade");
        if (param == 0)
        {
            param = 3;
        }
        if (param == -1)
        {
            param = 0;
        }
        return param;
    }

    public static GameObject GetShooter()
	{
		return shooter;
	}

	//Kamera
	public static void SetMainCameraGO(GameObject kamera)
	{
		mainCameraGO = kamera;
	}

	public static GameObject GetMainCameraGO()
	{
		return mainCameraGO;
	}

	public static GameObject WeaponPoz
	{
		get { return weaponPoz; }
		set { weaponPoz = value; }
	}

	public static void SetMainCamera(Camera main)
	{
		mainCamera = main;
	}

	public static Camera GetMainCamera()
	{
		return mainCamera;
	}

}
