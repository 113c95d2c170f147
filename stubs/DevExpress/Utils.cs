// Stand-in for the DevExpress WinForms controls, on plain Windows Forms, with only what ParkConfig
// uses: the shared appearance types (DevExpress.Utils).
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>三态布尔</summary>
    public enum DefaultBoolean { Default, True, False }

    /// <summary>水平对齐</summary>
    public enum HorzAlignment { Default, Near, Center, Far }

    /// <summary>外观开关</summary>
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>文字选项</summary>
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>外观：字体与文字选项</summary>
    public class AppearanceObject
    {
        private readonly Action changed;
        private Font font;

        // The owner passes what to redo when the font changes (apply it to its control).
        internal AppearanceObject(Action changed)
        {
            this.changed = changed;
        }

        public Font Font
        {
            get { return font; }
            set { font = value; changed?.Invoke(); }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}
