/*
 * Drives a camera rig from inspector values and runs in edit mode as well as play mode. Ticking
 * create_structure on a camera builds a root object with a 'hight' child and a 'rotatorXY'
 * grandchild, puts the camera under the rotator, hands the settings to a new instance of this
 * component on the root, and then destroys itself. On the root, while _active, each Update
 * compares every setting with its hidden _last copy and applies only the ones that changed.
 * Presets save the current settings and root position, and ticking a preset's use_this loads them
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CameraProdusser : MonoBehaviour
{

    public bool _active; // включиь  выключить

    [System.Serializable]
    public class MyPrefs // класс параметров камеры
    {
        public Camera _cam;
        public bool create_structure = false;
        public Transform _cam_tr;
        public Transform _h_tr;
        public Transform _rot_tr;
    }

    /// <summary>
    /// Each setting has a hidden _last copy, and Update applies a setting only when it differs from
    /// that copy. For example, _cam_fov starts at 60 and _cam_fov_last at 0, so the first active
    /// frame sets the camera's field of view to 60.
    /// </summary>
    [System.Serializable]
    public class CamProdPref
    {
        public float _height;
        [HideInInspector]
        public float _height_last;
        public float _rot_around;
        [HideInInspector]
        public float _rot_around_last;
        [Range(-90f, 90f)]
        public float _angle;
        [HideInInspector]
        public float _angle_last;
        public float _distance;


        [HideInInspector]
        public float _distance_last;
        [Range(1, 180)]
        public float _cam_fov = 60;


        [HideInInspector]
        public float _cam_fov_last;
    }

    [System.Serializable]
    public class CPPP_container
    {
        public List<CPP_Preset> _presets;

        /// <summary>
        /// Copies the five values one by one into a new CPP_Preset instead of storing _cppp itself,
        /// so later edits to the live settings leave saved presets unchanged. The preset's _last
        /// fields keep their defaults.
        /// </summary>
        public void SetNew(CamProdPref _cppp, Vector3 pos)
        {
            CPP_Preset _new = new CPP_Preset();
            _new.valuses._angle = _cppp._angle;
            _new.valuses._cam_fov = _cppp._cam_fov;
            _new.valuses._distance = _cppp._distance;
            _new.valuses._height = _cppp._height;
            _new.valuses._rot_around = _cppp._rot_around;
            _new.father_pos = pos;
            _presets.Add(_new);
        }
    }

    [System.Serializable]
    public class CPP_Preset
    {
        public string name;
        public bool use_this = false;
        public CamProdPref valuses = new CamProdPref();
        public Vector3 father_pos;
    }

    public MyPrefs _my_prefs;

    public CamProdPref _cameraPropertys;

    public CPPP_container presets;

    [Space(20)]
    public bool _newPreset = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_newPreset)
        {
            presets.SetNew(_cameraPropertys, this.transform.position);
            _newPreset = false;
        }
        // The new root is placed at the camera's position with zero rotation. The camera is reset
        // to the rotator's origin with zero local rotation, so height, angle and distance all
        // start from a neutral pose.
        if (_my_prefs.create_structure) // создание структуры камеры
        {
            _my_prefs._cam = GetComponent<Camera>();
            _my_prefs._cam_tr = transform;
            GameObject _go = new GameObject("CameraProdusser");
            _go.transform.position = _my_prefs._cam_tr.position;
            _go.transform.localEulerAngles = Vector3.zero;

            GameObject _h = new GameObject("hight");
            _h.transform.SetParent(_go.transform);
            _h.transform.localPosition = Vector3.zero;
            _h.transform.localEulerAngles = Vector3.zero;
            _my_prefs._h_tr = _h.transform;

            GameObject _r = new GameObject("rotatorXY");
            _r.transform.SetParent(_my_prefs._h_tr);
            _r.transform.localPosition = Vector3.zero;
            _r.transform.localEulerAngles = Vector3.zero;
            _my_prefs._rot_tr = _r.transform;

            _my_prefs._cam_tr.SetParent(_my_prefs._rot_tr);
            _my_prefs._cam_tr.localPosition = Vector3.zero;
            _my_prefs._cam_tr.localEulerAngles = Vector3.zero;

            CameraProdusser _cp = _go.AddComponent<CameraProdusser>();
            // MyPrefs and CamProdPref are classes, so the new component shares these same objects
            // rather than copies. Presets are not carried over.
            _cp._my_prefs = _my_prefs;
            _cp._cameraPropertys = _cameraPropertys;
            _cp._active = true;

            // DestroyImmediate is used because Destroy cannot be used in edit mode. The flag is
            // then cleared on the shared MyPrefs, which stops the new component from building the
            // rig a second time.
            DestroyImmediate(this);
            _my_prefs.create_structure = false;

        }
        if (_active) // использование построенной структуры
        {

            if (_cameraPropertys._height_last != _cameraPropertys._height) // поворот одной части структуры по высоте
            {
                _my_prefs._h_tr.localPosition = new Vector3(0, _cameraPropertys._height, 0);
                _cameraPropertys._height_last = _cameraPropertys._height;
            }

            if (_cameraPropertys._rot_around_last != _cameraPropertys._rot_around) // поворот по оси У
            {
                // Rotation around Y keeps the rotator's current X angle, and the angle branch
                // below keeps its current Y. Z is always forced to 0.
                _my_prefs._rot_tr.localEulerAngles = new Vector3(_my_prefs._rot_tr.localEulerAngles.x, _cameraPropertys._rot_around, 0);
                _cameraPropertys._rot_around_last = _cameraPropertys._rot_around;
            }
            if (_cameraPropertys._angle_last != _cameraPropertys._angle) // поворот по оси X
            {
                _my_prefs._rot_tr.localEulerAngles = new Vector3(_cameraPropertys._angle, _my_prefs._rot_tr.localEulerAngles.y, 0);
                _cameraPropertys._angle_last = _cameraPropertys._angle;
            }


            if (_cameraPropertys._distance_last != _cameraPropertys._distance) // изменение расстояния до камеры
            {
                // Moves the camera back along the rotator's local Z. A distance of 10 puts the
                // camera at (0, 0, -10), so pitching the rotator with _angle swings the camera
                // around the height node.
                _my_prefs._cam_tr.localPosition = new Vector3(0, 0, -_cameraPropertys._distance);
                _cameraPropertys._distance_last = _cameraPropertys._distance;
            }


            if (_cameraPropertys._cam_fov_last != _cameraPropertys._cam_fov) // изменение fov
            {
                _my_prefs._cam.fieldOfView = _cameraPropertys._cam_fov;
                _cameraPropertys._cam_fov_last = _cameraPropertys._cam_fov;
            }



            // Loading a preset only writes the live settings and the root position. The
            // changed-value checks above apply them to the rig on the next frame. If several
            // presets are ticked, they are loaded in list order, so the last one wins, and every
            // ticked flag is cleared.
            for (int i = 0; i < presets._presets.Count; i++)
            {
                if (presets._presets[i].use_this)
                {
                    transform.position = presets._presets[i].father_pos;
                    _cameraPropertys._angle = presets._presets[i].valuses._angle;
                    _cameraPropertys._cam_fov = presets._presets[i].valuses._cam_fov;
                    _cameraPropertys._distance = presets._presets[i].valuses._distance;
                    _cameraPropertys._height = presets._presets[i].valuses._height;
                    _cameraPropertys._rot_around = presets._presets[i].valuses._rot_around;

                    presets._presets[i].use_this = false;
                }
            }
        } // конец служебной активности

    }
}
