/*
 * Renders this object's surroundings into a cubemap render texture used as the mesh material's
 * _Cube reflection. A hidden, disabled camera that sees only the Ground layer is made on first use
 * and moved here before each render. LateUpdate refreshes one face per frame or all faces on a
 * timer, and OnDisable destroys the camera and texture.
 */
using UnityEngine;

public class VeloReflection : MonoBehaviour
{
	Material 				_mat, 
							_riv_mat;
	private float			YAngle;
	private bool			down;
	private bool 			OneFacePerFrame;
	private Camera 			CubemapCamera;
	private RenderTexture 	CubemapTexture;
	private int 			FaceToRender;
	private int 			CubemapSize = 256;
	private float 			ReflTime;
	private bool			StartRaceHL;
	private bool 			LowQuality;
	private int 			RenderCubeAvailable;

	void Start()
	{
		bool rendered = UpdateCubemap(63);
		int renderLevel = 2;
		if (renderLevel > 1)
		{
			// Reflections turn on only when the first render of all six faces reports success.
			RenderCubeAvailable = rendered ? 1 : -1;
		}
		else
			RenderCubeAvailable = -1;
		if(RenderCubeAvailable == 1) {
			gameObject.GetComponent<MeshRenderer>().material.SetTexture("_Cube", CubemapTexture);
		}
	}

	void LateUpdate()
	{
		if(RenderCubeAvailable == 1 && !LowQuality) {
			if (OneFacePerFrame) {
				// Cycles through the six faces across frames. For example, frame 14 gives 14 % 6 =
				// 2, so the mask is 1 << 2 = 4.
				int FaceToRender = Time.frameCount % 6;
				int FaceMask = 1 << FaceToRender;
				UpdateCubemap(FaceMask);
			}
			else {
				ReflTime -= Time.deltaTime;
				if(ReflTime <= 0) {
					UpdateCubemap (63); // all six faces
					// The first timed pass waits a third of a second. After StartRace has run, all
					// faces refresh every 0.05 s, about twenty times a second.
					if(StartRaceHL)	ReflTime = 0.05f;
					else			ReflTime = 0.33333333f;
				}
			}
			// once
			if(!StartRaceHL) {
				StartRace ();
				StartRaceHL = true;
			}
		}
	}

	bool UpdateCubemap(int faceMask)
	{
		if (!CubemapCamera)
		{
			// camera
			GameObject go = new GameObject("CubemapCamera", typeof(Camera));
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.position = transform.position;
			go.transform.rotation = Quaternion.identity;
			CubemapCamera = go.GetComponent<Camera>();
			CubemapCamera.cullingMask = 1 << LayerMask.NameToLayer("Ground");
			CubemapCamera.farClipPlane = 500.0f;
			CubemapCamera.enabled = false;
		}
		
		if (!CubemapTexture)
		{
			// texture
			CubemapTexture = new RenderTexture(CubemapSize, CubemapSize, 16);
			CubemapTexture.isCubemap = true;
			CubemapTexture.hideFlags = HideFlags.HideAndDontSave;
			// A texture made again after OnDisable is bound here, as Start binds the first one.
			if (RenderCubeAvailable == 1)
				gameObject.GetComponent<MeshRenderer>().material.SetTexture("_Cube", CubemapTexture);
		}
		// render

		CubemapCamera.transform.position = transform.position;
		return CubemapCamera.RenderToCubemap(CubemapTexture, faceMask);
	}

	void StartRace() {
		if(RenderCubeAvailable == 1) {
			UpdateCubemap (63);
		}
	}

	void OnDisable()
	{
		if (CubemapCamera)
			DestroyImmediate(CubemapCamera.gameObject);
		DestroyImmediate(CubemapTexture);
	}
}
