/*
 * Provides a ShellForm subclass used as a design-surface view of the shell. The constructor sets
 * up scaling, runs the generated layout, turns on double-buffered user painting and sets a 750x350
 * minimum size. In the designer, loading shows a warning and skips the base load. Scaling is
 * reduced to recording the factor in Util.Factor.
 */
using System;
using System.Windows.Forms;
using JaldeMex.Cet.Shell;

using MelteRel.ApplicationBase.Interface;
using JaldeMex.Cet.Infrastructure;


namespace MelteRel.ApplicationBase.Common.Layouts
{
    public class DesignTimeShell : ShellForm
    {        
        private System.ComponentModel.IContainer components;

        public DesignTimeShell()
        {
            // InitializeComponent runs after this and sets AutoScaleMode to Inherit, so Inherit is
            // the mode left in effect after construction.
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            InitializeComponent();   
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            MinimumSize = new System.Drawing.Size(750, 350);   
        }

        protected override void OnLoad(EventArgs e)
        {
            // ShellForm's load logic runs only at run time; in the designer a warning box is shown
            // in its place.
            if (!DesignMode)
            {
                base.OnLoad(e);
            }
            else
            {
                MessageBox.Show("Warning !!, Donot add any control here !, " + System.Environment.NewLine + "This is only for Design time View, The HUB Shell has some Null reference in Load Event of Shell Form, \n so designer is not usable :P \n\nJDX", "Designer Use Prohibited !", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The base ScaleControl is not called, so the framework does not rescale this form; the
        /// factor, for example 1.25 x 1.25 at 120 DPI, is only stored in Util.Factor.
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
        {
            Util.Factor = factor;            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Generated layout with a 6x13 font base and a 555x342 client area.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(555, 342);
            Name = "DesignTimeShell";
            Text = "DesignTimeShell";
            ResumeLayout(false);
        }
     
    }
}
