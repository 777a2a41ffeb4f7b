// Stand-in for Unity's events and UI (UnityEngine.Events, UnityEngine.UI): a click is onClick.Invoke().
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;

        public void Invoke() => _calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
        public Image image { get; set; }
    }
}
