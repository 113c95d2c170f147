// Stand-in for the DevExpress WinForms controls, on plain Windows Forms, with only what ParkConfig
// uses: the editors (form, message box, button, text edit, combo box) of DevExpress.XtraEditors.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>窗体</summary>
    public class XtraForm : Form
    {
    }

    /// <summary>消息框</summary>
    public static class XtraMessageBox
    {
        /// <summary>显示模态消息框，返回所按按钮</summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            Form owner = Form.ActiveForm;
            // Callers on a worker thread get the box on the owner's thread.
            if (owner != null && owner.InvokeRequired)
                return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Show(text, caption, buttons)));
            using (XtraMessageBoxForm form = new XtraMessageBoxForm(text, caption, buttons))
                return owner != null ? form.ShowDialog(owner) : form.ShowDialog();
        }
    }

    /// <summary>消息框窗体</summary>
    public class XtraMessageBoxForm : Form
    {
        public XtraMessageBoxForm(string text, string caption, MessageBoxButtons buttons)
        {
            MessageText = text;
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = Form.ActiveForm != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            Label label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Location = new Point(20, 20) };
            Controls.Add(label);
            DialogResult[] results = Results(buttons);
            int bw = 88, bh = 28, gap = 8;
            Size ls = label.PreferredSize;
            int width = Math.Max(ls.Width + 40, results.Length * (bw + gap) + 24);
            ClientSize = new Size(width, ls.Height + 40 + bh + 12);
            for (int i = 0; i < results.Length; i++)
            {
                // Button captions are the enum names ("OK", "Cancel", "Yes"), not the localized
                // captions DevExpress shows, and the box has no icon.
                Button b = new Button { Text = results[i].ToString(), DialogResult = results[i], Size = new Size(bw, bh) };
                b.Location = new Point(width - 12 - (results.Length - i) * (bw + gap) + gap, ClientSize.Height - bh - 12);
                Controls.Add(b);
                if (i == 0) AcceptButton = b;
                CancelButton = b;
            }
        }

        /// <summary>消息正文</summary>
        public string MessageText { get; }

        private static DialogResult[] Results(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }
    }

    /// <summary>按钮</summary>
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new AppearanceObject(() => Font = Appearance.Font ?? Font);
        }

        public AppearanceObject Appearance { get; }
        /// <summary>
        /// StyleController is only stored; no appearance is taken from it, unlike DevExpress, where
        /// the controller styles the control.
        /// </summary>
        public object StyleController { get; set; }
    }

    /// <summary>文本框</summary>
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; }
        /// <summary>
        /// StyleController is only stored, so no style is applied from it.
        /// </summary>
        public object StyleController { get; set; }
    }

    /// <summary>下拉框</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
        /// <summary>
        /// StyleController is only stored, so no style is applied from it.
        /// </summary>
        public object StyleController { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>编辑器属性</summary>
    public class RepositoryItem : ISupportInitialize
    {
        internal RepositoryItem(Control owner)
        {
            Appearance = new AppearanceObject(() => owner.Font = Appearance.Font ?? owner.Font);
        }

        public AppearanceObject Appearance { get; }
        /// <summary>
        /// BeginInit and EndInit do nothing here; property changes take effect at once.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>文本框属性</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly TextBox box;

        internal RepositoryItemTextEdit(TextBox box) : base(box)
        {
            this.box = box;
        }

        public bool UseSystemPasswordChar
        {
            get { return box.UseSystemPasswordChar; }
            set { box.UseSystemPasswordChar = value; }
        }
    }

    /// <summary>下拉框属性</summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        private readonly ComboBox combo;
        private TextEditStyles style;

        internal RepositoryItemComboBox(ComboBox combo) : base(combo)
        {
            this.combo = combo;
        }

        public ComboBox.ObjectCollection Items => combo.Items;

        // The ComboBox draws its own drop-down arrow; the buttons are only kept.
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        /// <summary>HideTextEditor 时只能从列表选择</summary>
        public TextEditStyles TextEditStyle
        {
            get { return style; }
            set
            {
                style = value;
                combo.DropDownStyle = value == TextEditStyles.HideTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>预定义按钮</summary>
    public enum ButtonPredefines { Combo }

    /// <summary>文本编辑方式</summary>
    public enum TextEditStyles { Standard, HideTextEditor }

    /// <summary>编辑器按钮</summary>
    public class EditorButton
    {
        /// <summary>
        /// The kind is ignored and not kept, unlike DevExpress, whose EditorButton exposes it as
        /// Kind.
        /// </summary>
        public EditorButton(ButtonPredefines kind)
        {
        }
    }
}
