/*
 * Keeps name-to-text settings in memory and moves them between a file of name=value lines and a
 * form's position and size. Loading merges the file into what is already held; saving writes
 * everything held. A form's bounds are stored under its Name plus ".Left", ".Top", ".Width" and
 * ".Height", so a caller runs FileLoad before FormLoad and FormSave before FileSave, and forms
 * with the same Name share one set of entries.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Library
{
    //===============================================================
    // InitFile: name=value settings
    //===============================================================
    public class InitFile
    {
        private Dictionary<string, string> Values = new Dictionary<string, string>();

        //-----------------------------------------------------------
        // Read the settings; a missing file leaves them as they are
        //-----------------------------------------------------------
        public void FileLoad(string fname)
        {
            if (!File.Exists(fname))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(fname))
            {
                // The name ends at the first '=', so values may contain further '=' signs; lines
                // with no '=' or starting with one are skipped, and a name repeated later in the
                // file wins.
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    Values[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }
        }

        //-----------------------------------------------------------
        // Write all settings
        //-----------------------------------------------------------
        public void FileSave(string fname)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            // The file is overwritten with one line per setting, in the dictionary's order, not
            // the order read.
            File.WriteAllLines(fname, lines);
        }

        //-----------------------------------------------------------
        // Store the form's bounds
        //-----------------------------------------------------------
        public void FormSave(Form form)
        {
            Set(form.Name + ".Left", form.Left);
            Set(form.Name + ".Top", form.Top);
            Set(form.Name + ".Width", form.Width);
            Set(form.Name + ".Height", form.Height);
        }

        //-----------------------------------------------------------
        // Apply the stored bounds, keeping those not stored
        //-----------------------------------------------------------
        public void FormLoad(Form form)
        {
            // Each side falls back to the form's current value when its key is missing, so a
            // partly stored set still applies what it has.
            form.Bounds = new Rectangle(Get(form.Name + ".Left", form.Left),
                Get(form.Name + ".Top", form.Top),
                Get(form.Name + ".Width", form.Width),
                Get(form.Name + ".Height", form.Height));
        }

        private void Set(string name, int value)
        {
            // The invariant culture keeps the digits free of culture-specific symbols, so Get
            // reads them back the same way under any current culture.
            Values[name] = value.ToString(CultureInfo.InvariantCulture);
        }

        private int Get(string name, int value)
        {
            string text;
            // Stored text that is not a whole number makes int.Parse throw a FormatException
            // instead of falling back to the default.
            return Values.TryGetValue(name, out text) ? int.Parse(text, CultureInfo.InvariantCulture) : value;
        }
    }
}
