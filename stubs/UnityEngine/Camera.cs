// Stand-in for UnityEngine's Camera, Animator, AnimatorStateInfo and Animation (Unity engine): the camera does real
// perspective math and keeps rendering values; the animator keeps parameters and a playing state whose time advances.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        public bool allowHDR, allowMSAA;
        public Color backgroundColor;
        public RenderingPath renderingPath;
        public RenderTexture targetTexture;
        Matrix4x4? culling;

        public static Camera main
        {
            get
            {
                foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;
        public Matrix4x4 projectionMatrix => Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
        // camera space looks down -z, as in Unity
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
        public Matrix4x4 cullingMatrix { get => culling ?? projectionMatrix * worldToCameraMatrix; set => culling = value; }
        public void ResetCullingMatrix() => culling = null;

        // x, y in 0..1 across the view, z the distance in front of the camera
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1);
            return new Vector3((clip.x / clip.w + 1) / 2, (clip.y / clip.w + 1) / 2, -c.z);
        }

        // Nothing is drawn; the camera's scripts get their render messages. The loop renders every enabled camera.
        public void Render()
        {
            foreach (var message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                foreach (var c in gameObject.GetComponents<MonoBehaviour>())
                    if (c.awoken && c.enabled && !c.destroyed) Engine.Send(c, message);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // Clips are 1 s long; animation events are called by the host or a test.
    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();
        public float speed = 1;
        public string state = "";
        public float normalizedTime;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => triggers.Add(name);

        public void Play(string stateName)
        {
            if (stateName == state) return;
            state = stateName;
            normalizedTime = 0;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = normalizedTime };

        internal void Advance(float dt) => normalizedTime += speed * dt;
    }

    public class Animation : Behaviour { }
}
