using UnityEngine;

public class SnapView : MonoBehaviour {
	
	public static bool isSnapView = false;
	
	public GUISkin guiskin;
	public Texture textureWhiteBack;
	public Texture textureLogo;
	public Texture texturePause;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
