/*
 * A read-only dialog that shows a block of debug text, either set directly through DebugText or
 * read from a file with FileLoad. The dialog's window state is kept in a settings file. On load,
 * the Sizer is updated and the minimum size is set, both using the grow rate from the constructor,
 * and only then is the saved state read and applied. On closing, the current state is captured and
 * written back to the same file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Library;

namespace Library
{
    //===============================================================
    // FormDebug
    //===============================================================
    public class FormDebug : Form
    {
        private System.ComponentModel.IContainer components;
        private Button PushClose;
        private TextBox TextDebug;

        private string IName;
        public InitFile Init;
        private Sizer TheSizer;
        private float GrowRate;

        //-----------------------------------------------------------
        // Constructors
        //-----------------------------------------------------------
        public FormDebug(float grow_rate)
        {
            //
            // Required for Windows Forms Designer support
            //
            InitializeComponent();

            // Initialization filename
            // Settings file holding this dialog's saved window state; it is read on load and
            // rewritten on close.
            IName = new AssemblyInfo().RPath + "LibFormDebug.Init";

            // Created here, but it reads nothing until the form's Load event, so settings are only
            // applied once the window exists.
            Init = new InitFile();
            TheSizer = new Sizer(this);
            // Kept until Load, because the Sizer calls in the Load handler need it.
            GrowRate = grow_rate;
        }

        //-----------------------------------------------------------
        // Dispose
        //-----------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //-----------------------------------------------------------
        // Component designer generated code
        //-----------------------------------------------------------
        private void InitializeComponent()
        {
            PushClose = new Button();
            TextDebug = new TextBox();
            SuspendLayout();
            
            // PushClose
            PushClose.Anchor = AnchorStyles.Bottom;
            PushClose.DialogResult = DialogResult.OK;
            PushClose.Location = new System.Drawing.Point(120, 220);
            PushClose.Name = "PushClose";
            PushClose.Size = new System.Drawing.Size(75, 23);
            PushClose.TabIndex = 1;
            PushClose.Text = "Close";
            PushClose.UseVisualStyleBackColor = true;

            // TextDebug
            TextDebug.AcceptsReturn = true;
            TextDebug.AcceptsTab = true;
            TextDebug.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TextDebug.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            TextDebug.Location = new System.Drawing.Point(4, 4);
            TextDebug.MaxLength = 65535;
            TextDebug.Multiline = true;
            TextDebug.Name = "TextDebug";
            TextDebug.ReadOnly = true;
            TextDebug.ScrollBars = ScrollBars.Both;
            TextDebug.Size = new System.Drawing.Size(304, 212);
            TextDebug.TabIndex = 0;
            TextDebug.WordWrap = false;
            
            // FormDebug
            AcceptButton = PushClose;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(312, 246);
            ControlBox = false;
            Controls.Add(TextDebug);
            Controls.Add(PushClose);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(320, 240);
            Name = "FormDebug";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Debug File";
            Load += new System.EventHandler(FormDebug_Load);
            FormClosing += new FormClosingEventHandler(FormDebug_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }

        //-----------------------------------------------------------
        // Form loaded
        //-----------------------------------------------------------
        private void FormDebug_Load(object sender, System.EventArgs e)
        {
            // The Sizer calls come before Init.FormLoad, so the saved window state is applied
            // last.
            TheSizer.Update(GrowRate);
            TheSizer.FormMin(GrowRate);
            Init.FileLoad(IName);
            Init.FormLoad(this);
        }

        //-----------------------------------------------------------
        // About to close form
        //-----------------------------------------------------------
        private void FormDebug_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            // Capture the window state first, then write it, because FileSave persists whatever
            // FormSave recorded.
            Init.FormSave(this);
            Init.FileSave(IName);
        }
        //-----------------------------------------------------------
        // Manage the debug text
        //-----------------------------------------------------------

        public string DebugText
        {
            get
            {
                return TextDebug.Text;
            }
            set
            {
                TextDebug.Text = value;
                // Clears any selection and puts the caret at the start, so new text is shown from
                // the top rather than highlighted.
                TextDebug.Select(0, 0);
            }
        }

        //-----------------------------------------------------------
        // Load a file
        //-----------------------------------------------------------
        public void FileLoad(string fname)
        {
            // If the file does not exist, the current text is left unchanged and no error is
            // raised.
            if (File.Exists(fname))
            {
                DebugText = TextFile.Read(fname);
            }
        }

        
    }
}
