// Stand-in for UnityEngine.Transform (Unity engine): parent/children, local and world position/rotation/scale, Find by path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            gameObject.ChangeHierarchy(() =>
            {
                parentField?.children.Remove(this);
                parentField = p;
                p?.children.Add(this);
            });
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p ? p.lossyScale : Vector3.one;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Matrix4x4 localToWorldMatrix =>
            parentField is null ? Matrix4x4.TRS(lp, lr, ls) : parentField.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var inv = Matrix4x4.Scale(new Vector3(Div(1, ls.x), Div(1, ls.y), Div(1, ls.z)))
                    * Matrix4x4.Rotate(Quaternion.Inverse(lr)) * Matrix4x4.Translate(-lp);
                return parentField is null ? inv : inv * parentField.worldToLocalMatrix;
            }
        }

        public Vector3 position
        {
            get => parentField is null ? lp : parentField.localToWorldMatrix.MultiplyPoint3x4(lp);
            set => lp = parentField is null ? value : parentField.worldToLocalMatrix.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => parentField is null ? lr : parentField.rotation * lr;
            set => lr = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField is null ? ls : Vector3.Scale(parentField.lossyScale, ls);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform root => parentField is null ? this : parentField.root;
        /// <summary>
        /// Walks a copy of the children taken when the loop starts, so reparenting inside a foreach
        /// does not skip any child, unlike Unity, whose enumerator reads the live children by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public int GetSiblingIndex()
        {
            if (parentField is not null) return parentField.children.IndexOf(this);
            int i = 0;
            foreach (var g in Engine.objects)
            {
                if (g == gameObject) return i;
                if (g.transform.parentField is null) i++;
            }
            return 0;
        }

        // Path of child names "a/b/c", inactive children included, as Unity's Transform.Find.
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var c in cur.children) if (c.gameObject._name == part) { next = c; break; }
                if (next is null) return null;
                cur = next;
            }
            return cur;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
    }
}
