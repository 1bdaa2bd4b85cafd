// Stand-in of TextMeshPro's input field and dropdown (TMPro): values and real events; nothing reads input. Not TextMeshPro's code.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        private string _text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();

        /// <summary>Setting a different text raises onValueChanged, as typing does.</summary>
        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (value == _text) return;
                _text = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public partial class TMP_Dropdown : Selectable { public int value { get; set; } }
}
