using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Framework.Attributes;
using Framework.Objects;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Grid;
using Framework.Win.Controls.MessageBoxes;
using Framework.Win.Forms;
using Framework.Win.Interfaces;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.Utils;
using System;
using System.Linq;

namespace Framework.Win.Helpers
{
    /// <summary>
    /// Opens the user guide in the help window at the page and tab for whatever screen is in front;
    /// every entry point does nothing until Enable has set an address.
    /// </summary>
    public static class UserGuide
    {
        public const string SvgImage = "SvgImages/DiagramIcons/BindingEditorHelpIcon.svg";
        const string ButtonSvgImage = "SvgImages/Icon Builder/Actions_Question.svg";

        public static string Address { get; private set; }
        public static bool Enabled => Address != null;

        public static void Enable(string address)
        {
            // The key filter is added only on the first call, so calling Enable again changes the
            // address without stacking a second F1 handler.
            if (Address == null)
                Application.AddMessageFilter(new HelpKeyFilter());

            // Topic addresses are appended straight onto this, so it always ends in exactly one
            // slash: "help" becomes "help/", and "help/" stays as it is.
            Address = address.EndsWith('/') ? address : address + "/";
        }

        public static void ShowHome() => Show(null);
        public static void ShowSearch()
        {
            if (Address == null)
                return;

            frmHelp.Open(Address + "#search", Address, Form.ActiveForm);
        }

        public static void ShowForActiveWindow() => ShowFor(Form.ActiveForm ?? GlobalVariablesWin.MainForm as Form);
        public static void ShowFor(Form form)
        {
            // F1 pressed inside the help window itself opens nothing new.
            if (form is frmHelp)
                return;

            Show(form == null ? null : TopicOf(form), form);
        }

        public static void Show(HelpTopic topic, Form from = null)
        {
            if (Address == null)
                return;

            frmHelp.Open(topic == null ? Address : topic.Address(Address), Address, from ?? Form.ActiveForm);
        }

        // The form the visible window belongs to: a modal wrapper (message box, input box, picker) lending us
        // its button and icon is not in charge of anything, so the call belongs to the window behind it.
        public static HelpTopic TopicOf(Form form)
        {
            // A modal wrapper (message box, input box, picker, and our own MessageBoxBase) is not in
            // charge of anything; the call belongs to the window behind it, wherever that sits in the stack.
            while (form is XtraMessageBoxForm or XtraInputBoxForm or XtraDialogForm or MessageBoxBase)
                form = form.Owner ?? (GlobalVariablesWin.MainForm as Form is { } main && main != form ? main : null);

            // A wrapper with no owner, shown while there is no main form or while the main form is
            // the wrapper itself, leaves no screen to describe, so the home page opens.
            if (form == null)
                return null;

            return form is IHelpTopicProvider declared ? declared.HelpTopic : HelpTopic.ForType(form.GetType(), TabSection(form));
        }

        // A grid is usually the only place its list is simply "a list of"; an editor's whole job is one record.
        public static HelpTopic TopicOf(Control control)
        {
            // A HelpPage attribute declared on the control's own type outranks everything else; a
            // page given without a section still takes the tab being looked at.
            if (control.GetType().GetCustomAttribute<HelpPageAttribute>(false) is { } paged)
                return new HelpTopic(paged.Page, paged.Section ?? TabSection(control));

            switch (control)
            {
                case xucBase grid when grid.LoadedObjectType is { }:
                    return HelpTopic.ForType(grid.LoadedObjectType, "list");
                case EditUserControl editor when editor.LoadedObjectType is { }:
                    return HelpTopic.ForType(editor.LoadedObjectType, TabSection(editor));
            }

            return HelpTopic.ForType(control.GetType(), TabSection(control));
        }

        // The tab being looked at.
        public static string TabSection(Control container)
        {
            // The focused control decides first: the innermost tabbed group around it is the tab
            // the user is working in, even on a nested tab set.
            var focused = Control.FromChildHandle(GetFocus());
            if (focused != null && container.Contains(focused))
            {
                // Walks up from the focused control, stopping at the container, and looks only at
                // steps where the parent is a layout control holding the child as an item.
                for (var child = focused; child.Parent is { } parent && child != container; child = parent)
                {
                    if (parent is not LayoutControl layout || layout.GetItemByControl(child) is not { } item)
                        continue;

                    for (var group = item.Parent; group != null; group = group.Parent)
                        if (group.ParentTabbedGroup != null)
                            return HelpTopic.SectionName(group.Name);
                }
            }

            // With nothing focused inside, the first layout control found falls back to its
            // visible tab set, preferring one placed directly on the root.
            var main = container as LayoutControl ??
                       Functions.GetAllControls(container).OfType<LayoutControl>().FirstOrDefault();
            if (main == null)
                return null;

            var tabbed = main.Items.OfType<TabbedControlGroup>().Where(t => t.Visible).ToList();
            var first = tabbed.FirstOrDefault(t => t.Parent == main.Root) ?? tabbed.FirstOrDefault();

            return HelpTopic.SectionName(first?.SelectedTabPage?.Name);
        }

        public static void AddButton(RibbonControl ribbon)
        {
            if (!Enabled)
                return;

            var button = new BarButtonItem
            {
                Name = "bbiUserGuide",
                Hint = Framework.Win.Localization.Generic.HelpForThisScreen + " (F1)",
            };
            button.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(ButtonSvgImage);
            // The topic is taken from the ribbon's form when clicked, not when the button is made,
            // so it follows the tab open at that moment.
            button.ItemClick += (_, _) => ShowFor((ribbon as Control).FindForm());

            ribbon.Items.Add(button);
            ribbon.CaptionBarItemLinks.Add(button);
        }

        // A modal dialog keeps its own keyboard handling (enter to answer, escape to cancel), and a plain key
        // filter misses the keys aimed at it: pressing F1 while a message box is open is the whole point.
        [DllImport("user32.dll")]
        private static extern IntPtr GetFocus();

        private sealed class HelpKeyFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x0100;
            private const int WM_KEYUP = 0x0101;
            /// <summary>
            /// F1 counts as held from its key-down to its key-up, so holding F1 opens the guide once
            /// rather than once per repeat (Mono sets the lParam's repeat bit 30 on every key-down).
            /// </summary>
            private bool _held;

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_KEYUP && (int)m.WParam == (int)Keys.F1)
                    _held = false;
                // Only a bare F1 is caught; Shift+F1, Ctrl+F1 and other keys pass through to the
                // control as usual.
                if (m.Msg != WM_KEYDOWN || (int)m.WParam != (int)Keys.F1 || Control.ModifierKeys != Keys.None)
                    return false;

                if (!_held)
                {
                    _held = true;
                    // Opening is posted rather than done here so the help window is not shown from
                    // inside message filtering; with no synchronization context it opens at once.
                    var sync = System.Threading.SynchronizationContext.Current;
                    if (sync == null)
                        ShowForActiveWindow();
                    else
                        sync.Post(_ => ShowForActiveWindow(), null);
                }

                // Repeats are swallowed too, so no control also reacts to a held F1.
                return true;
            }
        }
    }
}
