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

    public partial class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        private int _value;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>Setting a different value raises onValueChanged, as picking an option does.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (value == _value) return;
                _value = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}
