/*
 * Renders the camera into one of two screen-sized textures that alternate each frame, then writes
 * that texture to the screen through a shader that can add bloom and colour correction.
 * UpdateResolution sizes all render targets and picks the multisample count, and Update calls it
 * again when the screen size no longer matches. OnPreRender publishes the previous frame's texture
 * and points the camera at the other one. OnPostRender runs the bloom chain through smaller
 * textures, does the final blit, releases the camera target and publishes a view-projection matrix
 * for the next frame.
 */
using UnityEngine;

[ExecuteInEditMode ]
[ RequireComponent( typeof(Camera))]
public partial class IOGFXPostProcessing : MonoBehaviour {

	/// <summary>
	/// Paired by index with antialiasingDPIToggle; UpdateResolution reads the first four entries of
	/// both.
	/// </summary>
	public int[] antialiasingDPI = new int[] { 9999, 300, 200, 100 };
	public bool[] antialiasingDPIToggle = new bool[] { false, false, true, true };

	public Shader iogfx_shader;

	public bool vignette = false;
    public bool antialiasing = false;

	public bool ColorCorrection=false;
	public Texture cCLookUpImage;

	public bool bloom;

	public float bloomRange=1f;
	public float bloomIntensity=0.25f;

	private RenderTexture mainRT;
	private RenderTexture evenRT;
	private RenderTexture oddRT;
	private RenderTexture bluredTex;

	private RenderTexture Y;
	private RenderTexture YbluredG;
	private RenderTexture YbluredV;
	private RenderTexture RGBTex;

	public Texture[] lookUps;
	public string[] lookUpsNames;
	public int currentLookUp;

	public Texture2D vignetteTexture;
	public GameObject vignetteObject;
	public Color vignetteColor=new Vector4(0f,0f,0f,1f);
	public float vignetteUpScale=1f;
	public float vignetteContraction=1f;
	public float vignetteShape=1f;

	private bool even = false;
	int w, h;

	public void UpdateVignette()
	{
		if (vignetteObject != null)
			UpdateVignetteParameters (vignetteObject, vignette, vignetteShape, vignetteColor, vignetteUpScale, vignetteContraction, vignetteObject.GetComponent<Renderer> ().sharedMaterial);
    }
	public void UpdateVignetteParameters(GameObject vignetteObject,bool vignette, float vignetteShape, Color vignetteColor, float vignetteUpScale, float vignetteContraction,Material vignetteMaterial)
	{
		if (vignetteObject == null)
			return;
		vignetteObject.GetComponent<Renderer> ().enabled = vignette;
		vignetteMaterial = vignetteObject.GetComponent<Renderer> ().sharedMaterial;
		vignetteMaterial.SetColor ("_Color", vignetteColor);
		vignetteMaterial.SetFloat ("_VignetteUpScale", vignetteUpScale);
		vignetteMaterial.SetFloat ("_VignetteContraction", vignetteContraction);
		vignetteMaterial.SetFloat ("_VignetteShape", vignetteShape);
	}
	public void UpdateResolution()
	{
		
		gameObject.GetComponent<Camera>().allowMSAA = false;
		gameObject.GetComponent<Camera>().allowHDR = false;
		gameObject.GetComponent<Camera>().renderingPath = RenderingPath.Forward;

		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;

		Application.targetFrameRate = 30;

        float dpidyna = Screen.dpi;

        int aa = 1;
		// The last enabled entry whose DPI is above the screen's wins, giving 2 to the power of
		// its index. With the defaults, 150 DPI gives 4 (index 2), 80 DPI gives 8, and 250 DPI
		// gives 1 because indices 0 and 1 are switched off.
		for(int i=0;i<4;i++)
		{
			if(antialiasingDPI[i]>dpidyna && antialiasingDPIToggle[i])
			aa = Mathf.FloorToInt(Mathf.Pow(2,i));
		}

		if (antialiasing==false)
        	aa=1;

		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		// Bloom buffers are small and fixed. Above 1280x720 the blur target is 240x135 and the
		// luminance targets 60x202; otherwise they are 160x90 and 40x135.
		if (screenWidth > 1280 && screenHeight > 720) {
			w = 240;
			h = 135;
			Shader.SetGlobalVector ("gauss7", new Vector4 (0.1066f, 0.1404f, 0.1656f, 0.1749f) );
			Shader.SetGlobalVector ("gauss5", new Vector4 (0f, 0.1226f, 0.233f, 0.2887f) );
		} else {
			w = 160;
			h = 90;
			Shader.SetGlobalVector ("gauss7", new Vector4 (0.038735f, 0.113085f, 0.215007f, 0.266346f) );
			Shader.SetGlobalVector ("gauss5", new Vector4 (0f, 0.02234f, 0.22994f, 0.49544f) );
			Screen.SetResolution (screenWidth, screenHeight, true, 30);
		}

		// Each temporary texture is released before its replacement is taken, so repeated calls on
		// resize do not pile up buffers.
		if (Y != null)
			RenderTexture.ReleaseTemporary (Y);
		Y = RenderTexture.GetTemporary (w / 4, h*15 / 10, 0, RenderTextureFormat.ARGB32);
		Y.filterMode = FilterMode.Point;

		if (YbluredG != null)
			RenderTexture.ReleaseTemporary (YbluredG);
		YbluredG = RenderTexture.GetTemporary (w / 4, h*15 / 10, 0, RenderTextureFormat.ARGB32);
		YbluredG.filterMode = FilterMode.Bilinear;

		if (YbluredV != null)
			RenderTexture.ReleaseTemporary (YbluredV);
		YbluredV = RenderTexture.GetTemporary (w / 4, h * 15 / 10, 0, RenderTextureFormat.ARGB32);
		YbluredV.filterMode = FilterMode.Point;

		if (RGBTex != null)
			RenderTexture.ReleaseTemporary (RGBTex);
		RGBTex = RenderTexture.GetTemporary (w, h , 0, RenderTextureFormat.ARGB32);
		RGBTex.filterMode = FilterMode.Bilinear;

		if (bluredTex != null)
			RenderTexture.ReleaseTemporary (bluredTex);
		bluredTex = RenderTexture.GetTemporary ( w, h, 0, RenderTextureFormat.ARGB32);
		bluredTex.filterMode = FilterMode.Bilinear;

		if (evenRT != null)
			RenderTexture.ReleaseTemporary (evenRT);
		evenRT = RenderTexture.GetTemporary( screenWidth, screenHeight, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, aa);
		evenRT.anisoLevel = 1;
		evenRT.filterMode = FilterMode.Bilinear;

		if (oddRT != null)
			RenderTexture.ReleaseTemporary (oddRT);		
		oddRT = RenderTexture.GetTemporary( screenWidth, screenHeight, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, aa);
		oddRT.anisoLevel = 1;
		oddRT.filterMode = FilterMode.Bilinear;
	}

	void Start()
	{
		UpdateResolution ();
	}
	void Reset()
	{
		UpdateResolution ();
	}
	void Update()
	{
		
		
		// mainRT is null until the first OnPreRender, so no size check happens before then.
		if (mainRT != null)
		{
			if (new Vector2(mainRT.width,mainRT.height)!=new Vector2(Screen.width,Screen.height) )
			UpdateResolution();
		}
        Shader.globalMaximumLOD = 1000;
    }

	void OnPreRender()
	{
		if(vignetteObject!=null)
			vignetteObject.GetComponent<Renderer>().sharedMaterial.SetVector ("_Color", vignetteColor);

        // Published before the swap, so shaders see the texture rendered last frame, which is null
        // on the first frame.
        Shader.SetGlobalTexture("_LastFrameTex", mainRT);

        if (even) mainRT = evenRT; else mainRT = oddRT;

        GetComponent<Camera>().targetTexture = mainRT;
        even = !even;
    }
	void OnPostRender()
	{
		if(vignetteObject!=null)
			vignetteObject.GetComponent<Renderer>().sharedMaterial.SetVector ("_Color", new Vector4(0f,0f,0f,0f));

        if (iogfx_shader==null)
		iogfx_shader = Shader.Find("Hidden/IOGFX_PostProcessing");
		// A new material is made every frame and destroyed after the blits.
		Material material = new Material(iogfx_shader);

        int passDefault = 0;
        int passY = 1;
        int passYbluredG = 2;
        int passYbluredV = 3;
        int passRGBUnscaled = 4;
		int passResultCC = 6;
		int passResultCCOnly = 7;

		// Range is clamped to 0.001 to avoid dividing by zero. Range 1 with intensity 0.25 gives
		// (0.25, 1, 0, 0), and range 0.5 gives (0.25, 2, 1, 0).
		material.SetVector ( "_bloomParameters",new Vector4(bloomIntensity,1f/Mathf.Max(0.001f,bloomRange),(1f/Mathf.Max(0.001f,bloomRange))-1f,0 ) );


		if (bloom)
		{
			// Pass 5 reduces the full frame to the small blur target. The chain then goes through
			// the luminance textures and back to w by h, and its first and last stages are exposed
			// to other shaders.
			Graphics.Blit(mainRT, bluredTex,material,5);

			Graphics.Blit(bluredTex, Y, material, passY);


			Graphics.Blit(Y, YbluredG, material, passYbluredG);
           
			Graphics.Blit(YbluredG,YbluredV, material, passYbluredV);
            Graphics.Blit(YbluredV, RGBTex, material, passRGBUnscaled);


            Shader.SetGlobalTexture("_LastFrameDownsampledTex", bluredTex);
            Shader.SetGlobalTexture("_bluredTex", RGBTex);
		}


			if(bloom && ColorCorrection)
			{
			material.SetTexture("_lookUp", cCLookUpImage);
            // A 256-entry grey ramp where entry i is i/255 in every channel, so entry 255 is
            // white.
            Color[] lookUp = new Color[256];
            int i;
            for (i=0; i < lookUp.Length; i++)
            {
                lookUp[i] = new Vector4(1,1, 1f, 1f) * i / 255f;
            }
            material.SetColorArray("_Colors", lookUp);

            Graphics.Blit( mainRT,null, material, passResultCC );
			}
			else if(bloom )
			Graphics.Blit( mainRT, null, material, passDefault );
			else if(ColorCorrection)
			{
			material.SetTexture("_lookUp", cCLookUpImage);
			Graphics.Blit( mainRT, null, material, passResultCCOnly );
			}else
			Graphics.Blit( mainRT, null );
		DestroyImmediate(material);

		GetComponent<Camera>().targetTexture=null;
		// The camera is lowered by 1.5 units only while its view matrix is read, then moved back,
		// so its transform is unchanged after this method.
		transform.position=new Vector3(transform.position.x,transform.position.y-1.5f,transform.position.z);
		Matrix4x4 vpNoJump=GetComponent<Camera>().worldToCameraMatrix;
		Matrix4x4 proj=GetComponent<Camera>().projectionMatrix;
		transform.position=new Vector3(transform.position.x,transform.position.y+1.5f,transform.position.z);
		Matrix4x4 vpJump=proj*vpNoJump;
		Shader.SetGlobalMatrix("_lastVP", vpJump);
	}
}
