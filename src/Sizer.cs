/*
 * Scales a form, every control nested in it, and each control's font size by one rate. Update
 * works from the current sizes, so two calls with 1.5 give 2.25 times the start; FormMin works
 * from the minimum size read at construction, so repeating it does not compound.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Library
{
    //===============================================================
    // Sizer: scales a form by a grow rate
    //===============================================================
    public class Sizer
    {
        private Form TheForm;
        private Size MinSize;

        //-----------------------------------------------------------
        // Constructors
        //-----------------------------------------------------------
        public Sizer(Form form)
        {
            TheForm = form;
            MinSize = form.MinimumSize;
        }

        //-----------------------------------------------------------
        // Scale the form, each control's bounds and its font
        //-----------------------------------------------------------
        public void Update(float grow_rate)
        {
            // Parents come before their children
            List<Control> all = new List<Control>();
            // The list grows while it is walked, so every nested control is collected breadth
            // first, each after its parent.
            foreach (Control control in TheForm.Controls)
            {
                all.Add(control);
            }
            for (int i = 0; i < all.Count; i++)
            {
                foreach (Control control in all[i].Controls)
                {
                    all.Add(control);
                }
            }
            // Bounds and fonts are captured before the form is resized, because resizing it moves
            // and stretches anchored and docked controls; each control is then given its own
            // captured bounds times the rate.
            Rectangle[] bounds = all.ConvertAll(control => control.Bounds).ToArray();
            Font[] fonts = all.ConvertAll(control => control.Font).ToArray();

            // Anchored controls follow the form, then take their own scaled bounds
            TheForm.Size = new Size(Grow(TheForm.Width, grow_rate), Grow(TheForm.Height, grow_rate));
            for (int i = 0; i < all.Count; i++)
            {
                all[i].Bounds = new Rectangle(Grow(bounds[i].X, grow_rate), Grow(bounds[i].Y, grow_rate),
                    Grow(bounds[i].Width, grow_rate), Grow(bounds[i].Height, grow_rate));
                // The font size is multiplied without rounding, and the family, style and unit are
                // kept.
                all[i].Font = new Font(fonts[i].FontFamily, fonts[i].Size * grow_rate, fonts[i].Style, fonts[i].Unit);
            }
        }

        //-----------------------------------------------------------
        // Minimum size: the designed one times the grow rate
        //-----------------------------------------------------------
        public void FormMin(float grow_rate)
        {
            TheForm.MinimumSize = new Size(Grow(MinSize.Width, grow_rate), Grow(MinSize.Height, grow_rate));
        }

        private static int Grow(int value, float grow_rate)
        {
            // Math.Round rounds halves to the nearest even value: 11 at 1.5 is 16.5 and becomes
            // 16, while 13 at 1.5 is 19.5 and becomes 20.
            return (int)Math.Round(value * grow_rate);
        }
    }
}
