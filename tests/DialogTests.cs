/*
 * Drives the AFDX statistics monitor's dialogs and main window through a HostSession and checks
 * what the user would see: the system variable manager, the create dialog, the channel box, saving
 * and opening a configuration, and help requests. Each test opens its own session, reaches private
 * controls by field name with session.Field, and checks the outcome in the host's variable store,
 * write window, clipboard or help page list. Modal dialogs are driven by InDialog: it registers
 * the test code with HostSession.OnDialog, then the open action shows the dialog, and any failure
 * inside is rethrown after the dialog has returned. Key, Type, F1 and ToolTipOver call protected
 * handlers or the window procedure so that controls react as they would to real input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Vector.CANalyzer;
using Vector.CANalyzer.AFDX.StatisticsMonitor;
using Xunit;

namespace AFDXStatisticsMonitor.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Display text of channel 1 in the channel box, built from the session input as "AFDX n -
        /// name"; several tests expect it as a preset or a selection.
        /// </summary>
        private const string Channel1 = "AFDX 1 - Cabin Network";

        /// <summary>
        /// The manager lists the variables as a tree, expands, collapses and deletes in it, and
        /// only OK keeps the deletions; Cancel, Escape and closing the window restore them.
        /// </summary>
        [Fact]
        public void ManagerShowsDeletesAndUndoesOnCancel()
        {
            using (HostSession session = new HostSession())
            {
                // Mixes variables on virtual links, on an end system, one with a name that is
                // neither ES_ nor VL_ (expected red) and one on channel 3, which the input lacks
                // (expected gray).
                string[] defined = { "_Statistics::AFDX1::ES_1_2::VL_10::Total", "_Statistics::AFDX1::ES_1_2::VL_11::Total",
                    "_Statistics::AFDX1::ES_9_9::Rate", "_Statistics::AFDX1::Load::Total", "_Statistics::AFDX3::Total" };
                Array.ForEach(defined, p => session.Monitor.mSystemVariableManager.DefineSysVar(p, false));
                ToolStripItem button = session.Field<ToolStripItem>("sysVarMgrDlgToolStripButton");
                // The button states are read first and asserted only after measurement and
                // activation are back to normal, so a failed assert leaves the session usable.
                session.Window.StartMeasurement();
                bool enabledWhileRunning = button.Enabled;
                session.Window.StopMeasurement();
                session.Window.SetFunctionBlockActive(false);
                bool enabledWhileInactive = button.Enabled;
                session.Window.SetFunctionBlockActive(true);
                Assert.False(enabledWhileRunning);
                Assert.False(enabledWhileInactive);
                Assert.True(button.Enabled);

                InDialog<AFDXVLSysVarManagerDlg>(dialog =>
                {
                    TreeView tree = session.Field<TreeView>("treeViewAFDXSysVars", dialog);
                    Label label = session.Field<Label>("lblSysVar", dialog);
                    // Expands everything so every node exists for the leaf comparison; tree paths
                    // drop the "_Statistics" root and use "\" as separator.
                    session.Field<ToolStripItem>("AFDXVLStatisticToolStripExpandAll", dialog).PerformClick();
                    Assert.Equal(new[] { @"AFDX1\ES_1_2\VL_10\Total", @"AFDX1\ES_1_2\VL_11\Total", @"AFDX1\ES_9_9\Rate", @"AFDX1\Load\Total",
                        @"AFDX3\Total" }.OrderBy(p => p), Leaves(tree.Nodes).Select(n => n.FullPath).OrderBy(p => p));
                    Assert.Equal(Color.Red, Node(tree, @"AFDX1\Load\Total").ForeColor);
                    Assert.Equal(Color.Gray, Node(tree, @"AFDX3\Total").ForeColor);
                    Assert.NotEqual(Color.Red, Node(tree, @"AFDX1\ES_1_2").ForeColor);
                    // Tooltips give the end system and virtual link names from the input; ES_9_9
                    // matches no end system and gets the fallback text.
                    Assert.Equal("FlightControl", ToolTipOver(session, dialog, Node(tree, @"AFDX1\ES_1_2")));
                    Assert.Equal("FCtrl_Status", ToolTipOver(session, dialog, Node(tree, @"AFDX1\ES_1_2\VL_10")));
                    Assert.Equal("No symbolic name", ToolTipOver(session, dialog, Node(tree, @"AFDX1\ES_9_9")));

                    session.Field<ToolStripItem>("AFDXVLStatisticToolStripCollapseAll", dialog).PerformClick();
                    // After Collapse All no node that has children may be expanded.
                    Assert.DoesNotContain(All(tree.Nodes), n => n.IsExpanded && n.Nodes.Count > 0);
                    tree.SelectedNode = Node(tree, "AFDX1");
                    // Expand Selected works on the selected subtree only: AFDX1's nodes open,
                    // AFDX3 stays closed.
                    session.Field<ToolStripItem>("sysVarContextMenuStripExpandSelected", dialog).PerformClick();
                    Assert.All(All(Node(tree, "AFDX1").Nodes).Where(n => n.Nodes.Count > 0), n => Assert.True(n.IsExpanded));
                    Assert.False(Node(tree, "AFDX3").IsExpanded);
                    session.Field<ToolStripItem>("sysVarContextMenuStripCollapseSelected", dialog).PerformClick();
                    Assert.False(Node(tree, "AFDX1").IsExpanded);

                    // The label shows the selected node's path joined with "::".
                    tree.SelectedNode = Node(tree, @"AFDX1\ES_1_2\VL_10\Total");
                    Assert.Equal("AFDX1::ES_1_2::VL_10::Total", label.Text);
                    session.Field<ToolStripItem>("AFDXVLStatisticToolStripDelete", dialog).PerformClick();
                    // Deleting the VL_10 Total leaf moves the selection to the next sibling,
                    // VL_11, and the label follows it.
                    Assert.Equal(@"AFDX1\ES_1_2\VL_11", tree.SelectedNode.FullPath);
                    Assert.Equal("AFDX1::ES_1_2::VL_11", label.Text);
                    tree.SelectedNode = Node(tree, @"AFDX1\ES_9_9");
                    session.Field<ToolStripItem>("sysVarContextMenuStripDelete", dialog).PerformClick();
                    // Deleting the ES_9_9 node from the context menu selects its next sibling,
                    // Load.
                    Assert.Equal(@"AFDX1\Load", tree.SelectedNode.FullPath);
                    tree.SelectedNode = Node(tree, "AFDX3");
                    Key(tree, Keys.Delete);
                    // AFDX3 is the last root, so after deleting it with the Delete key the
                    // selection goes back to AFDX1.
                    Assert.Equal("AFDX1", tree.SelectedNode.FullPath);
                    // The store already lacks the deleted variables while the dialog is open; what
                    // remains is in ordinal order, ES_1_2 before Load.
                    Assert.Equal(new[] { defined[1], defined[3] }, session.App.SystemVariableManagerWritable.Paths);
                    HostSession.Press(dialog, "btnCancel");
                }, () => session.Click("sysVarMgrDlgToolStripButton"));
                // Cancel defines the three deleted variables again, so the store holds all five in
                // ordinal order.
                Assert.Equal(defined.OrderBy(p => p, StringComparer.Ordinal), session.App.SystemVariableManagerWritable.Paths);

                // Three ways to leave the dialog: Escape in the tree, Close, and OK.
                Action<AFDXVLSysVarManagerDlg>[] closers = { d => Key(session.Field<TreeView>("treeViewAFDXSysVars", d), Keys.Escape), d => d.Close(),
                    d => HostSession.Press(d, "buttonOK") };
                foreach (Action<AFDXVLSysVarManagerDlg> close in closers)
                {
                    InDialog<AFDXVLSysVarManagerDlg>(dialog =>
                    {
                        TreeView tree = session.Field<TreeView>("treeViewAFDXSysVars", dialog);
                        tree.SelectedNode = Node(tree, "AFDX3");
                        Key(tree, Keys.Delete);
                        close(dialog);
                        // Each way must hide the dialog, or the modal call would not return.
                        Assert.False(dialog.Visible);
                    }, () => session.Click("sysVarMgrDlgToolStripButton"));
                    // The delegate comparison picks out the OK closer: only there is the AFDX3
                    // variable gone, Escape and Close act like Cancel.
                    Assert.Equal(close != closers[2], session.App.SystemVariableManagerWritable.Paths.Contains(defined[4]));
                }
            }
        }

        /// <summary>
        /// The create dialog takes its presets from the selected manager node, previews the path,
        /// defines on Apply and OK, and undefines on Cancel what it applied.
        /// </summary>
        [Fact]
        public void CreateDialogPresetsPreviewsDefinesAndCancelUndefines()
        {
            using (HostSession session = new HostSession())
            {
                // One variable gives the manager a leaf to select as the source of the presets.
                session.Monitor.mSystemVariableManager.DefineSysVar("_Statistics::AFDX1::ES_1_2::VL_10::Total", false);
                InDialog<AFDXVLSysVarManagerDlg>(manager =>
                {
                    TreeView tree = session.Field<TreeView>("treeViewAFDXSysVars", manager);
                    tree.ExpandAll();
                    tree.SelectedNode = Node(tree, @"AFDX1\ES_1_2\VL_10\Total");
                    InDialog<AFDXVLCreateSysVarDlg>(dialog =>
                    {
                        // From the selected Total leaf: statistic text, channel display text, end
                        // system name and virtual link name.
                        Assert.Equal(new[] { "Total [fr]", Channel1, "FlightControl", "FCtrl_Status" },
                            new[] { "cbSVSelection", "cbCHSelection", "cbESSelection", "cbVLSelection" }.Select(c => session.Field<ComboBox>(c, dialog).Text));
                        Assert.Equal("AFDX1::ES_1_2::VL_10::Total", Preview(session, dialog));
                        // The preset names a variable that already exists, so Apply is off until
                        // another statistic is chosen.
                        Assert.False(session.Field<Button>("btnApply", dialog).Enabled);
                        session.Field<ComboBox>("cbSVSelection", dialog).SelectedItem = "Rate [fr/s]";
                        Assert.True(session.Field<Button>("btnApply", dialog).Enabled);
                        // Defines AFDX1::ES_1_2::VL_10::Rate, the first entry of created below.
                        HostSession.Press(dialog, "btnApply");
                        Type(session.Field<ComboBox>("cbESSelection", dialog), "ES_3_4");
                        Type(session.Field<ComboBox>("cbVLSelection", dialog), "VL_77");
                        // Names typed in that the input does not know still give a preview.
                        Assert.Equal("AFDX1::ES_3_4::VL_77::Rate", Preview(session, dialog));
                        session.Field<CheckBox>("cbxAll", dialog).Checked = true;
                        // With cbxAll checked the preview drops end system and virtual link;
                        // unchecking brings them back before OK defines ES_3_4::VL_77::Rate.
                        Assert.Equal("AFDX1::Rate", Preview(session, dialog));
                        session.Field<CheckBox>("cbxAll", dialog).Checked = false;
                        HostSession.Press(dialog, "btnOK");
                    }, () => session.Field<ToolStripItem>("AFDXVLStatisticToolStripAdd", manager).PerformClick());

                    // The end system defined through the dialog now appears as a node in the
                    // manager tree.
                    tree.SelectedNode = Node(tree, @"AFDX1\ES_3_4");
                    InDialog<AFDXVLCreateSysVarDlg>(dialog =>
                    {
                        // The typed names are offered in the combo boxes when the dialog is opened
                        // again.
                        Assert.Contains("ES_3_4", session.Field<ComboBox>("cbESSelection", dialog).Items.Cast<string>());
                        Assert.Contains("VL_77", session.Field<ComboBox>("cbVLSelection", dialog).Items.Cast<string>());
                        Assert.Equal("AFDX1::ES_3_4::FaultyFrames", Preview(session, dialog));
                        HostSession.Press(dialog, "btnApply");
                        Assert.Contains("_Statistics::AFDX1::ES_3_4::FaultyFrames", session.App.SystemVariableManagerWritable.Paths);
                        // Cancel undefines the variable applied just before; the final path check
                        // confirms it is gone.
                        HostSession.Press(dialog, "btnCancel");
                    }, () => Key(tree, Keys.Insert));
                    HostSession.Press(manager, "buttonOK");
                }, () => session.Click("sysVarMgrDlgToolStripButton"));
                // After both dialogs are closed, none of them may still be called by the dialogs'
                // static events.
                Assert.DoesNotContain(Listeners(), l => l is Form);

                string[] created = { "_Statistics::AFDX1::ES_1_2::VL_10::Rate", "_Statistics::AFDX1::ES_3_4::VL_77::Rate" };
                Assert.Equal(created.Concat(new[] { "_Statistics::AFDX1::ES_1_2::VL_10::Total" }).OrderBy(p => p, StringComparer.Ordinal),
                    session.App.SystemVariableManagerWritable.Paths);
                // The clipboard holds the paths defined by OK and Apply, one per line, in the
                // order they were made; the cancelled one is missing.
                Assert.Equal(string.Join(Environment.NewLine, created), Clipboard.GetText());
            }
        }

        /// <summary>
        /// Reloading channel names rewrites the channel box items and keeps the selected index.
        /// </summary>
        [Fact]
        public void ChangedChannelNameUpdatesChannelBoxKeepingSelection()
        {
            using (HostSession session = new HostSession())
            {
                session.ChannelBox.SelectedIndex = 0;
                // ReloadChannelNames reads the changed input file, so the new name shows up
                // without a new session.
                File.WriteAllText(session.InputPath, HostSession.Input.Replace("channel 1 Cabin Network", "channel 1 Galley Network"));
                session.App.ReloadChannelNames();
                Assert.Equal(new[] { "AFDX 1 - Galley Network", "AFDX 2", "AFDX All" }, session.ChannelBox.Items.Cast<string>());
                Assert.Equal("AFDX 1 - Galley Network", session.ChannelBox.SelectedItem);

                // Selects "AFDX All" while another entry is renamed, to show the selection stays
                // on the same position.
                session.ChannelBox.SelectedIndex = 2;
                File.WriteAllText(session.InputPath, HostSession.Input.Replace("channel 2", "channel 2 Engine Network"));
                session.App.ReloadChannelNames();
                Assert.Equal(new[] { Channel1, "AFDX 2 - Engine Network", "AFDX All" }, session.ChannelBox.Items.Cast<string>());
                Assert.Equal("AFDX All", session.ChannelBox.SelectedItem);
            }
        }

        /// <summary>
        /// Save then Open brings back timer, statistic flags, channel and column widths; a timer
        /// value outside the range is refused with a message and reset.
        /// </summary>
        [Fact]
        public void OpenedConfigurationRestoresSettingsAndRefusesBadTimer()
        {
            using (HostSession session = new HostSession())
            {
                string path = Path.Combine(Path.GetTempPath(), "afdx-config-" + Guid.NewGuid().ToString("N") + ".cfg");
                // Finds a statistic by text prefix: "Total" gives "Total [fr]" and "Rate" gives
                // "Rate [fr/s]", because the throughput texts begin with "Throughput".
                Func<string, Statistic> statistic = text => session.Monitor.Statistics.First(s => s.Text.StartsWith(text));
                session.Monitor.TimerValue = 2500;
                statistic("Total").Show = false;
                statistic("Rate").Expanded = true;
                session.ChannelBox.SelectedIndex = 0;
                session.Grid.Columns[0].Width = 222;
                // Widths are taken after the change to column 0, so the comparison after reopening
                // checks that they were restored.
                string widths = session.Control.ColumnWidths;
                session.Window.Save(path);
                Control closed = session.Control;
                session.Window.Open(path);
                // Opening creates a new control; the old one must no longer be called by the
                // dialogs' static events.
                Assert.DoesNotContain(closed, Listeners());
                Assert.Equal(2500u, session.Monitor.TimerValue);
                Assert.False(statistic("Total").Show);
                Assert.True(statistic("Rate").Expanded);
                Assert.Equal(Channel1, session.ChannelBox.SelectedItem);
                Assert.Equal(widths, session.Control.ColumnWidths);
                // A statistic with Show off has no row in the grid.
                Assert.DoesNotContain("Total [fr]", session.RowNames());

                Dictionary<string, object> entries;
                using (FileStream stream = File.OpenRead(path))
                {
                    entries = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
                }
                // Rewrites the saved dictionary with a timer of 499, just below the range of 500
                // to 60000 that the message names.
                entries["TimerInterval"] = 499u;
                using (FileStream stream = File.Create(path))
                {
                    new BinaryFormatter().Serialize(stream, entries);
                }
                string message = null;
                EventHandler idle = null;
                // Open shows a modal message box and does not return until it closes, so an idle
                // handler reads its text and closes it; it removes itself first so it acts once.
                idle = (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                    if (box != null)
                    {
                        Application.Idle -= idle;
                        message = session.Field<string>("msgbox_text", box);
                        box.Close();
                    }
                };
                Application.Idle += idle;
                session.Window.Open(path);
                File.Delete(path);
                Assert.Contains(string.Format(StatMonResources.STR_INVALID_TIMER, 500, 60000), message);
                // The refused value is not kept, and neither is the 2500 set before; the timer
                // falls back to 1000.
                Assert.Equal(1000u, session.Monitor.TimerValue);
            }
        }

        /// <summary>
        /// F1 and the help buttons of the main window and of each dialog request help pages,
        /// recorded in order.
        /// </summary>
        [Fact]
        public void F1AndHelpButtonsShowTheHelpPages()
        {
            using (HostSession session = new HostSession())
            {
                F1(session.Control);
                Key(session.Grid, Keys.F1);
                InDialog<ConfigForm>(dialog =>
                {
                    HostSession.Press(dialog, "helpButton");
                    F1(dialog);
                }, () => session.Click("configToolStripButton"));
                InDialog<AFDXVLSysVarManagerDlg>(manager =>
                {
                    HostSession.Press(manager, "buttonHelp");
                    F1(manager);
                    InDialog<AFDXVLCreateSysVarDlg>(dialog =>
                    {
                        HostSession.Press(dialog, "btnHelp");
                        F1(dialog);
                    }, () => session.Field<ToolStripItem>("AFDXVLStatisticToolStripAdd", manager).PerformClick());
                }, () => session.Click("sysVarMgrDlgToolStripButton"));
                // Eight requests in order: control and grid, config form button and F1, manager
                // button and F1, create dialog button and F1.
                Assert.Equal(new uint[] { 3060, 3060, 3060, 3060, 3062, 3062, 3063, 3063 }, session.App.HelpPages);
            }
        }

        /// <summary>
        /// Each row gives statistic, channel, end system and virtual link text and the expected
        /// error key; null means valid. ES_ needs two numbers of 0 to 255, VL_ one of 0 to 65535,
        /// Min. BAG needs both, and a virtual link needs an end system.
        /// </summary>
        [Theory]
        [InlineData("Total [fr]", Channel1, "ES_1", "", "ErrorESFormat")]
        [InlineData("Total [fr]", Channel1, "ES_256_2", "", "ErrorESFormat")]
        [InlineData("Total [fr]", Channel1, "EX_1_2", "", "ErrorESFormat")]
        [InlineData("Total [fr]", Channel1, "ES_1_2", "VL_65536", "ErrorVLFormat")]
        [InlineData("Total [fr]", Channel1, "ES_1_2", "VL_1a", "ErrorVLFormat")]
        [InlineData("Min. BAG [ms]", Channel1, "", "", "ErrorMinBag")]
        [InlineData("Min. BAG [ms]", Channel1, "ES_1_2", "", "ErrorMinBag")]
        [InlineData("Total [fr]", Channel1, "", "VL_10", "ErrorMissingES")]
        [InlineData("Total [fr]", null, "ES_1_2", "VL_10", "ErrorMissingChannel")]
        [InlineData(null, Channel1, "ES_1_2", "VL_10", "ErrorMissingStat")]
        [InlineData("Min. BAG [ms]", Channel1, "ES_255_0", "VL_65535", null)]
        [InlineData("Total [fr]", Channel1, "ES_0_255", "VL_0", null)]
        public void CreateDialog_InvalidInputTurnsPreviewRedDisablesApplyAndIsReported(string statistic, string channel, string es, string vl, string error)
        {
            using (HostSession session = new HostSession())
            {
                // Kept outside the dialogs because the asserts run after both have returned.
                bool applyEnabled = false;
                Color preview = Color.Empty;
                InDialog<AFDXVLSysVarManagerDlg>(manager =>
                {
                    InDialog<AFDXVLCreateSysVarDlg>(dialog =>
                    {
                        session.Field<ComboBox>("cbSVSelection", dialog).SelectedItem = statistic;
                        session.Field<ComboBox>("cbCHSelection", dialog).SelectedItem = channel;
                        Type(session.Field<ComboBox>("cbESSelection", dialog), es);
                        Type(session.Field<ComboBox>("cbVLSelection", dialog), vl);
                        applyEnabled = session.Field<Button>("btnApply", dialog).Enabled;
                        preview = session.Field<Label>("lblSysVar", dialog).BackColor;
                        // OK is pressed in every row; whether something is defined then depends
                        // only on validity.
                        HostSession.Press(dialog, "btnOK");
                    }, () => session.Field<ToolStripItem>("AFDXVLStatisticToolStripAdd", manager).PerformClick());
                    HostSession.Press(manager, "buttonOK");
                }, () => session.Click("sysVarMgrDlgToolStripButton"));
                Assert.Equal(error == null, applyEnabled);
                // A valid preview keeps the Control background, an invalid one turns light red.
                Assert.Equal(error == null ? SystemColors.Control : Color.FromArgb(255, 180, 180), preview);
                Assert.Equal(error == null, session.App.SystemVariableManagerWritable.Paths.Any());
                // An invalid row writes exactly one line with its error's special text; a valid
                // row writes none.
                Assert.Equal(error == null ? 0 : 1, session.App.WriteWindow.Lines.Count(l => error != null && l.Contains(Utils.GetSpecialText(error))));
            }
        }

        #region Helpers

        /// <summary>
        /// Opens a modal dialog and runs the action in it; a failure closes the dialog and is thrown
        /// once the dialog has returned.
        /// </summary>
        private static void InDialog<T>(Action<T> action, Action open) where T : Form
        {
            // Set inside the dialog's modal loop and thrown only after open() returns, so the test
            // does not hang with a dialog still shown.
            Exception failure = null;
            HostSession.OnDialog<T>(dialog =>
            {
                try
                {
                    action(dialog);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    // The dialog is closed when the action leaves it open, so open() can return.
                    if (dialog.Visible)
                    {
                        dialog.Close();
                    }
                }
            });
            open();
            if (failure != null)
            {
                // The message names the dialog type; the original exception stays as the inner
                // one.
                throw new Exception("In " + typeof(T).Name + ": " + failure.Message, failure);
            }
        }

        /// <summary>Types a text into a combo box's edit field.</summary>
        private static void Type(ComboBox box, string text)
        {
            box.Text = text;
            // Setting Text alone does not raise TextUpdate, so its handlers are called directly,
            // as after typing.
            HostSession.Invoke(box, "OnTextUpdate", EventArgs.Empty);
        }

        /// <summary>
        /// F1. Mono sends WM_HELP to the focused control only and does not pass HelpRequested on to
        /// the parents, so the request is raised where Windows delivers it: the form or window.
        /// </summary>
        private static void F1(Control target)
        {
            // Point.Empty is the mouse position passed with the request.
            HostSession.Invoke(target, "OnHelpRequested", new HelpEventArgs(Point.Empty));
        }

        private static string Preview(HostSession session, Form dialog)
        {
            return session.Field<Label>("lblSysVar", dialog).Text;
        }

        /// <summary>
        /// Presses a key in a control the way the message loop passes it on: ProcessCmdKey first, then,
        /// if that leaves it, the control's window procedure (where the form's key preview sees it).
        /// </summary>
        private static void Key(Control target, Keys key)
        {
            // 0x100 is the Windows key-down message; the key code goes in wParam.
            Message message = Message.Create(target.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
            // PreProcessMessage returns true when ProcessCmdKey or dialog key handling consumed
            // the key; only otherwise does the window procedure get it.
            if (!target.PreProcessMessage(ref message))
            {
                // WndProc is protected, so it is called through reflection.
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { message });
            }
            // Lets queued messages run, so the effects of the key are in place before the test
            // goes on.
            Application.DoEvents();
        }

        /// <summary>What the dialogs' static events call.</summary>
        private static IEnumerable<object> Listeners()
        {
            // Reads the private static event fields; the targets of their handlers are the objects
            // those events still reach.
            return new[] { typeof(AFDXVLSysVarManagerDlg).GetField("UndefineSVEventHandler", BindingFlags.Static | BindingFlags.NonPublic),
                typeof(AFDXVLCreateSysVarDlg).GetField("DefineSVEventHandler", BindingFlags.Static | BindingFlags.NonPublic) }
                .Select(f => (Delegate)f.GetValue(null)).Where(d => d != null).SelectMany(d => d.GetInvocationList()).Select(d => d.Target);
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Depth first, each node before its children.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        private static IEnumerable<TreeNode> Leaves(TreeNodeCollection nodes)
        {
            return All(nodes).Where(n => n.Nodes.Count == 0);
        }

        private static TreeNode Node(TreeView tree, string path)
        {
            // Single throws when the path is missing or appears twice, so a wrong tree fails here.
            return All(tree.Nodes).Single(n => n.FullPath == path);
        }

        /// <summary>Moves the mouse over a node and gives the tooltip text.</summary>
        private static string ToolTipOver(HostSession session, Form dialog, TreeNode node)
        {
            TreeView tree = node.TreeView;
            Rectangle bounds = node.Bounds;
            // Points 2 pixels into the node, halfway down its row.
            HostSession.Invoke(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, bounds.X + 2, bounds.Y + bounds.Height / 2, 0));
            // Mono's ToolTip.Show puts the text in its tip window only (GetToolTip stays empty).
            return session.Field<Control>("tooltip_window", session.Field<ToolTip>("toolTip1", dialog)).Text;
        }

        #endregion
    }
}
