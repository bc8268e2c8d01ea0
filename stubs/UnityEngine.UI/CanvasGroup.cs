// Stand-in for UnityEngine's CanvasGroup (Unity UI module): keeps alpha.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
