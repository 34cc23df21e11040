/*
 * Holds the base state and behaviour for a bindable item: a playback state machine driven by Play,
 * Pause and Stop, helpers that convert between a Font with a color and a comma-separated text, and
 * two-way WinForms data binding between the item's public properties and controls on editing
 * panels. Bind walks the panels, pairs each control whose name has an underscore with the property
 * named after it, and records every Binding in binds. Refresh pushes property values back into
 * those controls, and Unbind detaches them. bBinding keeps Bind and Unbind paired, so a repeated
 * call of either does nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace CallaFen
{
    public class BindItem
    {
        /// <summary>
        /// Fields marked XmlIgnore are runtime-only and are not written by XmlSerializer.
        /// </summary>
        [XmlIgnore]
        public bool bBinding;
        [XmlIgnore]
        public State state;
        [XmlIgnore]
        public LED bindled;
        [XmlIgnore]
        public bool DisablePanel;

        protected string _Name;
        /// <summary>
        /// Name is serialized as an XML attribute rather than an element.
        /// </summary>
        [XmlAttribute]
        public virtual string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Of these states, the base methods here only move between Idle, Playing, Pausing, Looping
        /// and LoopPausing.
        /// </summary>
        public enum State
        {
            Idle = 0,
            Playing = 1,
            Pausing = 2,
            Looping = 3,
            LoopPausing = 4,
            Stoped = 5,
            Binding = 6,
            Starting = 7,
            Reviewing = 8,
        }
        public virtual void Play()
        {
            this.state = State.Playing;
        }
        /// <summary>
        /// Pause works as a toggle within each mode: Playing and Pausing swap, and Looping and
        /// LoopPausing swap, so Looping goes to LoopPausing and back to Looping over two calls; any
        /// other state is left as it is.
        /// </summary>
        public virtual void Pause()
        {
            if (this.state == State.Playing)
                this.state = State.Pausing;
            else if (this.state == State.Looping)
                this.state = State.LoopPausing;
            else if (this.state == State.Pausing)
                this.state = State.Playing;
            else if (this.state == State.LoopPausing)
                this.state = State.Looping;
        }
        public virtual void Stop()
        {
            // Stop sets Idle, not Stoped.
            this.state = State.Idle;
        }
        /// <summary>
        /// The base versions of Del, Tick, Add, Select, Remove, Up and Down do nothing.
        /// </summary>
        public virtual void Del()
        {

        }

        /// <summary>
        /// Builds the same comma-separated form MyFontPanel reads. The size can be fractional, as
        /// in "Arial,10.5,-16777216,Italic", and is written with the invariant culture.
        /// </summary>
        public static string GetFontText(Font font, Color fontColor)
        {
            // A null font yields the fixed text ZjStr.str_Songti12 and ignores fontColor.
            if (font == null)
                return ZjStr.str_Songti12;

            StringBuilder ss = new StringBuilder(font.Name);
            ss.Append(',');
            ss.Append(font.Size.ToString(CultureInfo.InvariantCulture));
            ss.Append(',');
            // The color is written as the signed 32-bit ARGB value, so opaque colors come out as
            // negative numbers.
            ss.Append(fontColor.ToArgb());

            // Style names follow in the fixed order Bold, Italic, Underline; other FontStyle flags
            // such as Strikeout are not written.
            if ((font.Style & FontStyle.Bold) == FontStyle.Bold)
                ss.Append(",Bold");
            if ((font.Style & FontStyle.Italic) == FontStyle.Italic)
                ss.Append(",Italic");
            if ((font.Style & FontStyle.Underline) == FontStyle.Underline)
                ss.Append(",Underline");

            return ss.ToString();
        }

        public static Font GetFont(string TextFont)
        {
            // Fields are the name, the size, an optional ARGB color and then style names; the
            // color field is not used here, because GetFontColor reads it.
            List<string> sl = new List<string>(TextFont.Split(new char[] { ',' }));
            FontStyle fontStyle = FontStyle.Regular;

            int start;
            // With three or more fields the style names begin after the color, at index 3; with
            // exactly two fields start is 2 and the style range is empty, e.g. "Arial,12" gives a
            // regular 12-point Arial.
            if (sl.Count > 2)
                start = 3;
            else
                start = 2;

            foreach (string s in sl.GetRange(start, sl.Count - start))
            {
                // Style names are matched exactly and case-sensitively, and any other token is
                // ignored.
                if (s == "Bold")
                    fontStyle |= FontStyle.Bold;
                else if (s == "Italic")
                    fontStyle |= FontStyle.Italic;
                else if (s == "Underline")
                    fontStyle |= FontStyle.Underline;
            }
            // The size is parsed with the invariant culture, and a string with fewer than two fields
            // throws here.
            return new Font(sl[0], float.Parse(sl[1], CultureInfo.InvariantCulture), fontStyle);
        }

        public static Color GetFontColor(string TextFont)
        {
            List<string> sl = new List<string>(TextFont.Split(new char[] { ',' }));
            Color c;
            // The third field is parsed as an ARGB integer; a string of two fields or fewer gives
            // White.
            if (sl.Count > 2)
                c = Color.FromArgb(int.Parse(sl[2]));
            else
                c = Color.White;
            return c;
        }

        public virtual void Tick()
        {

        }
        public virtual void Add(string file_name)
        {

        }
        public virtual void Select(int index)
        {

        }
        public virtual void Remove()
        {

        }
        public virtual void Up()
        {
        }
        public virtual void Down()
        {
        }

        public virtual void Refresh()
        {
            // Re-reads each recorded binding from this item's property into its control.
            foreach (Binding bind in binds)
            {
                bind.ReadValue();
            }
        }

        /// <summary>
        /// Every Binding created by MyControlBind, kept so that Refresh and Unbind can reach them;
        /// Unbind empties it.
        /// </summary>
        protected List<Binding> binds = new List<Binding>();
        private void MyControlBind(Control child, string name)
        {
            // Only a public property with exactly this name on the runtime type is bound; a
            // control whose suffix matches no property is skipped.
            if (GetType().GetProperty(name) != null)
            {
                Binding bind = null;
                // The control type picks which control property carries the value: Text for the
                // text-like controls, then Color, Checked, FontText, tmValue or Value for the
                // rest.
                if (child is Label || child is TextBox || child is NumericTextBox || child is ComboBox || child is FileNameButton)
                    bind = new Binding("Text", this, name);
                else if (child is ColorButton)
                    bind = new Binding("Color", this, name);
                else if (child is CheckBox || child is MyCheckBox || child is RadioButton)
                    bind = new Binding("Checked", this, name);
                else if (child is MyFontPanel || child is MyFontButton)
                    bind = new Binding("FontText", this, name);
                else if (child is MyDtp)
                    bind = new Binding("tmValue", this, name);
                else if (child is DateTimePicker)
                    bind = new Binding("Value", this, name);
                else if (child is NumericUpDown)
                    bind = new Binding("Value", this, name);
                else if (child is TrackBar)
                    bind = new Binding("Value", this, name);

                // A control that matches none of the types leaves bind null and is not bound.
                if (bind != null)
                {
                    // The binding goes on the control and into binds, so that Unbind can remove it
                    // later.
                    child.DataBindings.Add(bind);
                    binds.Add(bind);
                }
            }
        }
        public virtual void Bind(List<Panel> panels)
        {
            // A second Bind before Unbind returns here, so no control gets a duplicate binding.
            if (bBinding)
                return;

            bBinding = true;
            foreach (Panel panel in panels)
            {
                foreach (Control child in panel.Controls)
                {
                    int ind;
                    string name;
                    // MyFontPanel is tested before the Panel branch because it derives from Panel;
                    // it is bound as one control through FontText, and its inner controls are not
                    // walked.
                    if (child is MyFontPanel)
                    {
                        // The property name is everything after the first underscore, e.g. a
                        // control named txt_Title binds to Title and a_b_c binds to b_c; a name
                        // without an underscore is not bound.
                        ind = child.Name.IndexOf('_');
                        if (ind >= 0)
                        {
                            name = child.Name.Substring(ind + 1);
                            this.MyControlBind(child, name);
                        }
                        continue;
                    }

                    // Panels and group boxes are entered only one level deep: the controls
                    // directly inside them are bound by name, and containers nested further in are
                    // not entered.
                    if (child is Panel || child is GroupBox)
                    {
                        foreach (Control c in child.Controls)
                        {
                            ind = c.Name.IndexOf("_");
                            if (ind >= 0)
                            {
                                name = c.Name.Substring(ind + 1);
                                this.MyControlBind(c, name);
                            }
                        }
                        continue;
                    }

                    ind = child.Name.IndexOf('_');
                    if (ind >= 0)
                    {
                        name = child.Name.Substring(ind + 1);
                        this.MyControlBind(child, name);
                    }
                }
            }
        }

        public virtual void Unbind()
        {
            if (!bBinding)
                return;
            bBinding = false;

            // Each recorded binding is switched to Never before its control's whole DataBindings
            // collection is cleared, which also drops any bindings on that control that this item
            // did not create.
            foreach (Binding bind in binds)
            {
                // Mono's removed binding still writes the control's later edits into this item.
                bind.DataSourceUpdateMode = DataSourceUpdateMode.Never;
                // A binding whose Control is null is still set to Never but has no collection to
                // clear.
                if (bind.Control != null)
                    bind.Control.DataBindings.Clear();
            }

            binds.Clear();
        }
    }
}
