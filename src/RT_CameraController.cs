/*
 * Moves the main camera between fixed preset transforms by copying their world position and
 * rotation. It also nudges the garage view for long cars and tall screens, and steps through a
 * named set of visual-tuning viewpoints in a loop.
 */
using UnityEngine;

public class RT_CameraController : MonoBehaviour
{
    //inspector
    public Transform MainCameraTF;
    public Transform MainMenuCameraPosition;
	public Transform GarageCameraPosition;
    public Transform EnterVisTuneCameraPosition;

    //visual tuning
    int VisTunCameraIndex;
    Transform[] VisTunCameras;

    public void ChangeCamera(ECameraType _type)
    {
        Transform _end_camera;

        switch (_type)
        {
            case ECameraType.MainMenuCamera:
                _end_camera = MainMenuCameraPosition;
                break;
            case ECameraType.EnterVisTunCamera:
                _end_camera = EnterVisTuneCameraPosition;
                break;
            default:
                _end_camera = GarageCameraPosition;
                break;
        }

        SetCameraAsTF(_end_camera);

        if(_type == ECameraType.GarageCamera)
        {
            InitializeVisualTuning tun_init = GameObject.FindObjectOfType<InitializeVisualTuning>();

            // Only cars longer than 4.7 shift the camera, by (length − 4.5) / 3 toward negative
            // local X. For example, a length of 5.1 moves it 0.2.
            if (tun_init != null && tun_init.Length > 4.7f)
                MainCameraTF.localPosition -= new Vector3((tun_init.Length - 4.5f) / 3, 0, 0);

            float _aspect = (float)Screen.height / (float)Screen.width;

            // A height-to-width ratio above 0.57 moves the camera further. A 4:3 screen gives
            // 0.75, a coefficient of 3.6 and an offset of (−1.44, 0, 2.34).
            if(_aspect > 0.57f)
            {
                float _correctingCoef = (_aspect - 0.57f) * 20;
                MainCameraTF.localPosition += new Vector3(-0.4f, 0, 0.65f) * _correctingCoef;
            }
        }
    }

    void SetCameraAsTF(Transform _source_tf)
    {
        MainCameraTF.eulerAngles = _source_tf.eulerAngles;
        MainCameraTF.position = _source_tf.position;
    }


    //visual tuning

    public void SetVisTunCamerasSet(string[] _cameras)
    {
        VisTunCameras = new Transform[_cameras.Length];

        for (int i = 0; i < VisTunCameras.Length; i++)
        {
            VisTunCameras[i] = GameObject.Find(_cameras[i]).transform;
        }

        // Starting at -1 makes the following NextVisTunCamera call show index 0. Later calls wrap
        // back to 0 after the last entry.
        VisTunCameraIndex = -1;
        NextVisTunCamera();
    }

    public void NextVisTunCamera()
    {
        if(++VisTunCameraIndex> VisTunCameras.Length - 1)
        {
            VisTunCameraIndex = 0;
        }

        SetCameraAsTF(VisTunCameras[VisTunCameraIndex]);
    }
}
