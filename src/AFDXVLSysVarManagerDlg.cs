/*
 * Provides a dialog that shows the system variables under the "_Statistics" namespace as a tree
 * and lets the user delete them or open a dialog to add them, with changes undone on close unless
 * OK is pressed. ReloadSysVarTree rebuilds the tree from the monitor's system variables and keeps
 * expansion and selection by FullPath strings. DeleteSV first records the selected variables in
 * svReaddAfterCancel, then undefines them. On close, FormClosed redefines what is still in that
 * list and undefines what is in svRemoveAfterCancel. OK empties both lists before closing, so
 * nothing is reverted. LoadESAndVL fills two lookup tables, keyed by namespace name, that give the
 * symbolic names shown as tree tooltips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Vector.CANoe.SystemVariables;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    /// <summary>
    /// The delegate of the event handler,through which the VL System Variable Manger Dialog Box triggers
    /// an undefine action.
    /// </summary>
    public delegate void undefineSVEventHandler();

    /// <summary>
    /// Class AFDXVLSysVarManagerDlg.for statistics monitor.
    /// </summary>
    public class AFDXVLSysVarManagerDlg : Form
    {
        /// <summary>
        /// Fired after every delete attempt and after the revert in FormClosed, whether or not
        /// anything changed.
        /// </summary>
        public static event undefineSVEventHandler UndefineSVEventHandler;

        /// <summary>
        /// Kept between AddSysVar calls so one create dialog is reused until it has been disposed.
        /// </summary>
        private AFDXVLCreateSysVarDlg mAFDXVLCreateSysVarDlg;
        /// <summary>
        /// Maps a namespace name built from an equipment address to its symbolic name; an empty
        /// value means no name is known. Null until LoadESAndVL runs.
        /// </summary>
        private Dictionary<string, string> svESList;
        /// <summary>
        /// Maps a namespace name built from a virtual link key to the link's name; null until
        /// LoadESAndVL runs.
        /// </summary>
        private Dictionary<string, string> svVLList;
        /// <summary>
        /// Full paths of variables deleted in this session; FormClosed redefines each one unless OK
        /// has cleared the list first.
        /// </summary>
        private List<string> svReaddAfterCancel = new List<string>();
        /// <summary>
        /// Full paths that FormClosed undefines; this class only removes entries from it and passes
        /// it to the create dialog.
        /// </summary>
        private List<string> svRemoveAfterCancel = new List<string>();

        private IContainer components;
        private TreeView treeViewAFDXSysVars;
        private Button buttonOK;
        private ToolStrip AFDXVLStatisticToolStrip1;
        private ToolStripButton AFDXVLStatisticToolStripDelete;
        private ToolStripButton AFDXVLStatisticToolStripCollapseAll;
        private ToolStripButton AFDXVLStatisticToolStripExpandAll;
        private ImageList imageList1;
        private ContextMenuStrip sysVarContextMenuStrip;
        private ToolStripMenuItem sysVarContextMenuStripDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem sysVarContextMenuStripCollapseAll;
        private Button buttonHelp;
        private ToolStripMenuItem sysVarContextMenuStripCollapseSelected;
        private ToolStripMenuItem sysVarContextMenuStripExpandAll;
        private ToolStripMenuItem sysVarContextMenuStripExpandSelected;
        private Label lblSysVar;
        private ToolStripButton AFDXVLStatisticToolStripAdd;
        private ToolTip toolTip1;
        private Button btnCancel;

        public AFDXVLSysVarManagerDlg(StatisticsMonitor monitor ,int afdxChannelNumber)
        {
            InitializeComponent();
            // Sizes the path label from the form width, as the Resize handler does later.
            lblSysVar.Width = Size.Width - sysVarContextMenuStrip.Width;
            AFDXStatisticsMonitor = monitor;
            AFDXChannelNumber = afdxChannelNumber;
            // Needs AFDXStatisticsMonitor to be set first, because the reload reads its
            // SysVarManager.
            ReloadSysVarTree();
            treeViewAFDXSysVars.ImageList = this.imageList1;
            //if you collapse or expand the whole tree,there is no selected node displayed as highlighted,fix this bug.
            treeViewAFDXSysVars.HideSelection = false;
            treeViewAFDXSysVars.Select();
            // Subscribes to a static event, so the tree reloads whenever the create dialog defines
            // variables; Dispose removes this handler.
            AFDXVLCreateSysVarDlg.DefineSVEventHandler += ReloadSysVarTree;
        }

        /// <summary>
        /// requery the data for ES and VL name list in ES-VL tree in AFDXChannelNode 
        /// This function is called when:
        ///     1. the tab control is created, tab 2 is selected or
        /// even if tab 2 is not selected,once the setching of hardware is changed.
        ///     2. the edit dialog is triggered.
        /// </summary>
        private void LoadESAndVLFromDataModel()
        {
            // Each keyword maps to itself, so a tree node whose text is the bare keyword still
            // finds an entry in the tooltip lookup. Add throws on a duplicate key, so the
            // dictionaries must be new, as LoadESAndVL makes them.
            svESList.Add(Utils.kSysVarKeyWordES_, Utils.kSysVarKeyWordES_);
            svVLList.Add(Utils.kSysVarKeyWordVL_, Utils.kSysVarKeyWordVL_);
            uint sourceIPAddress;
            string svESName, inputESName, tmpName, inputVLName, svVLName;

            //insert ES with symbolic name for lookup
            foreach (var es in NAFDX.AFDXDataModel.NET.CSystemFactory.Instance.ActualSystem.Equipments)
            {
                // Only the first application of each equipment supplies the source address.
                var nameApplication = es.Value.Applications.First();

                // Keeps the two middle bytes of the address; for 0x0A141E28 this gives 0x141E, so
                // the name below becomes the ES keyword + "20" + underline keyword + "30".
                sourceIPAddress = (nameApplication.Value.SourceIPAddress >> 8) & 0xFFFF;
                svESName = Utils.kSysVarKeyWordES_ + (sourceIPAddress >> 8) + Utils.kSysVarKeyWordUnderLine + (sourceIPAddress & 0xFF);
                // A "<unknown>" key, in any letter case, is stored as an empty name, which the
                // tooltip shows as the no-symbolic-name text.
                inputESName = es.Key.ToLower().Equals("<unknown>") ? "":es.Key;

                tmpName = "";
                // A key that already exists takes the later equipment's name only when that one
                // is known, so a known name is never replaced by the empty "<unknown>" one.
                if (svESList.TryGetValue(svESName, out tmpName))
                {
                    if (inputESName.Length > 0)
                    {
                        svESList.Remove(svESName);
                        svESList.Add(svESName, inputESName);
                    }
                }
                else
                {
                    svESList.Add(svESName, inputESName);
                }
            }

            // insert VL with symbolic name for lookup
            foreach (var vl in  NAFDX.AFDXDataModel.NET.CSystemFactory.Instance.ActualSystem.VirtualLinks)
            {
                // The VL namespace name is built from the hash code of the link's key rather than
                // from the link's name.
                svVLName = Utils.kSysVarKeyWordVL_ + vl.Key.GetHashCode();
                inputVLName = vl.Value.Name;

                tmpName = "";
                // A duplicate VL key is overwritten only when the name already stored is
                // non-empty.
                if (svVLList.TryGetValue(svVLName, out tmpName))
                {
                    if (tmpName.Length > 0)
                    {
                        svVLList.Remove(svVLName);
                        svVLList.Add(svVLName, inputVLName);
                    }
                }
                else
                {
                    svVLList.Add(svVLName, inputVLName);
                }
            }
        }

        /// <summary>
        /// requery the data for ES and VL name list in ES-VL tree in AFDXChannelNode
        /// only from the exsiting system variable
        /// </summary>
        private void LoadESAndVLFromExistingSysVar()
        {
            // Adds with empty names every ES and VL namespace that already exists under any
            // channel. Keys already filled from the data model are skipped, so their symbolic
            // names stay.
            var svar = AFDXStatisticsMonitor.SysVarManager.GetSystemVariables();
            if (svar != null)
            {
                var rootNamespace = svar.RootNamespace;
                INamespace statisticsNamespace  = null;
                foreach (var nSpace in rootNamespace.Subnamespaces)
                {
                    if (nSpace.Name.CompareTo("_Statistics") == 0)
                    {
                        statisticsNamespace = nSpace;
                        break;
                    }
                }
                int channelId;
                if (statisticsNamespace != null)
                {
                    foreach (var nSpace in statisticsNamespace.Subnamespaces)
                    {
                        // The text after the channel keyword must parse as an integer; other
                        // namespaces under "_Statistics" are ignored.
                        if (int.TryParse(nSpace.Name.Substring(Utils.kSysVarKeyWordChannel.Length), out channelId))
                        {
                            INamespace channelSysVarNamespace = nSpace;
                            foreach (var nNSpace in channelSysVarNamespace.Subnamespaces)
                            {
                                if (nNSpace.Name.StartsWith(Utils.kSysVarKeyWordES_))
                                {
                                    if (!svESList.ContainsKey(nNSpace.Name))
                                    {
                                        svESList.Add(nNSpace.Name, "");
                                    }
                                    var esSpace = nNSpace;
                                    foreach (var vNSpace in esSpace.Subnamespaces)
                                    {
                                        if (vNSpace.Name.StartsWith(Utils.kSysVarKeyWordVL_) && !svVLList.ContainsKey(vNSpace.Name))
                                        {
                                            svVLList.Add(vNSpace.Name, "");
                                        }
                                    }
                                }
                                else if (nNSpace.Name.StartsWith(Utils.kSysVarKeyWordVL_) && !svVLList.ContainsKey(nNSpace.Name))
                                {
                                    svVLList.Add(nNSpace.Name, "");
                                }
                            }
                        }
                    }
                }
            }
        }

        private StatisticsMonitor AFDXStatisticsMonitor { get; set; }
        private int AFDXChannelNumber { get; set; }

        /// <summary>
        /// Joins the node's text with each ancestor's text using "::" and then puts the
        /// "_Statistics" root in front; leaf C under B under A gives "_Statistics::A::B::C". Unlike
        /// TreeNode.FullPath, the result includes the root namespace.
        /// </summary>
        private static string GetSysVarFullPath(TreeNode sysVarNode)
        {
            string sysVarPath = sysVarNode.Text;
            for(TreeNode tn = sysVarNode.Parent;tn != null;tn = tn.Parent)
            {
                sysVarPath = tn.Text + "::" + sysVarPath;
            }
            sysVarPath = "_Statistics" + "::" + sysVarPath;

            return sysVarPath;
        }

        private void ButtonUndefineSV_Click(object sender, EventArgs e)
        {
            DeleteSV();
        }

        private void ToolStripUndefine_Click(object sender, EventArgs e)
        {
            DeleteSV();
        }

        /// <summary>
        /// Chooses the node to select after current is removed: the next sibling, else the previous
        /// one, else the same search one level up. It returns null for a root node with no
        /// siblings.
        /// </summary>
        TreeNode NodeToReselect(TreeNode current)
        { 
            var toReselect = current.NextNode;
            if (toReselect == null)
            {
                toReselect = current.PrevNode;
            }
            if (toReselect == null && current.Parent != null)
            {
                return NodeToReselect(current.Parent);
            }
            return toReselect;
        }

        private void DeleteSV()
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            if (curSysVarNode == null)
            {
                return;
            }

            // Only the path is kept, because ReloadSysVarTree clears the tree and the old node
            // objects are discarded; FindNode later finds the rebuilt node with that path.
            string reselectPath = null;
            var toReselect = this.NodeToReselect(curSysVarNode);
            if (toReselect != null)
            {
                reselectPath = toReselect.FullPath;
            }

            if (curSysVarNode != null && curSysVarNode.Tag != null)
            {
                string sysVarToBeDeleted = GetSysVarFullPath(curSysVarNode) ;
                // Must run before the undefine, while the subtree still exists, so that FormClosed
                // can redefine it if the dialog is not accepted.
                AddSelectedElementToCancelList();
                // if it is not SV but a Namespace,all SV in this Namespace will be removed.                
                if (false == AFDXStatisticsMonitor.mSystemVariableManager.UndefineSysVar(sysVarToBeDeleted, !(curSysVarNode.Nodes.Count == 0)))
                {
                    string errMsg = Utils.GetSpecialText("SystemVariable") + "  '" + sysVarToBeDeleted + "' " + Utils.GetSpecialText("CannotDelete");
                    if (curSysVarNode.Nodes.Count != 0)
                    {
                        errMsg = Utils.GetSpecialText("SystemVariableNamespace") + " '" + sysVarToBeDeleted + "' " + Utils.GetSpecialText("CannotDelete");
                    }
                    AFDXStatisticsMonitor.PushError(Utils.GetSpecialText("AFDXVLStatistics") + " : " + errMsg);
                }
            }
            // Reloads and raises the event even when nothing was selected with a tag or the
            // undefine failed.
            ReloadSysVarTree();
            if (reselectPath != null)
            {
                treeViewAFDXSysVars.SelectedNode = FindNode(treeViewAFDXSysVars.Nodes, reselectPath);
            }
            UndefineSVEventHandler?.Invoke();
        }

        /// <summary>
        /// A leaf is a variable: its path is queued for redefinition unless it is obsolete.
        /// Namespaces are walked recursively.
        /// </summary>
        private void AddSelectedElementToCancelList()
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            if (curSysVarNode.Nodes.Count == 0)
            {
                // The obsolete check here receives the tree's own FullPath, which has no
                // "_Statistics" prefix.
                if (false == Utils.IsObsolete(curSysVarNode.FullPath))
                {
                    svReaddAfterCancel.Add(GetSysVarFullPath(curSysVarNode));
                }
            }
            else
            {
                AddSelectedNamespaceToCancelList(curSysVarNode);
            }
        }

        /// <summary>
        /// Visits every leaf under the namespace. A path that is in svRemoveAfterCancel is taken
        /// out of that list instead of being queued for redefinition, so on close it is neither
        /// redefined nor undefined again.
        /// </summary>
        private void AddSelectedNamespaceToCancelList(TreeNode svNamespace)
        {
            if (svNamespace.Nodes.Count == 0)
            {
                string fullPath = GetSysVarFullPath(svNamespace);
                if (false == Utils.IsObsolete(fullPath))
                {
                    if (!svRemoveAfterCancel.Contains(fullPath))
                    {
                        svReaddAfterCancel.Add(fullPath);
                    }
                    else
                    {
                        svRemoveAfterCancel.Remove(fullPath);
                    }
                }
            }
            else
            {
                foreach (TreeNode node in svNamespace.Nodes)
                {
                    AddSelectedNamespaceToCancelList(node);
                }
            }
        }

        /// <summary>
        /// Depth-first search in tree order that returns the first node whose FullPath equals the
        /// text, or null.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection tncoll, string strText)
        {
            TreeNode tn1;
            foreach (TreeNode tn in tncoll)
            {
                if (tn.FullPath == strText)
                {
                    return tn;
                }
                else
                {
                    tn1 = FindNode(tn.Nodes, strText);
                    if (tn1 != null)
                        return tn1;
                }
            }
            return null;
        }

        /// <summary>
        /// Records the FullPath of every expanded node so the state survives the Nodes.Clear in
        /// ReloadSysVarTree.
        /// </summary>
        private List<string> GetExpansionState() => Descendants(this.treeViewAFDXSysVars.Nodes)
                .Where(n => n.IsExpanded)
                .Select(n => n.FullPath)
                .ToList();

        /// <summary>
        /// Expands each node whose path was saved. Paths that no longer exist are ignored, and
        /// Contains scans the whole list for each node.
        /// </summary>
        private void SetExpansionState(List<string> savedExpansionState)
        {
            foreach (var node in Descendants(this.treeViewAFDXSysVars.Nodes)
                .Where(n => savedExpansionState.Contains(n.FullPath)))
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Lazily yields every node in pre-order, so each parent comes before its children.
        /// </summary>
        private IEnumerable<TreeNode> Descendants(TreeNodeCollection nodeCollection)
        {
            foreach (var node in nodeCollection.OfType<TreeNode>())
            {
                yield return node;
                foreach (var child in Descendants(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// Adds a node for the namespace and its subtree, and returns whether the subtree holds at
        /// least one variable. Subtrees without variables are removed again, so every leaf left in
        /// the tree is a variable.
        /// </summary>
        private bool LoadSysVarSubNamespace(TreeNodeCollection nodes,INamespace sysVarNamespace,Color? color  = null) 
        {
            bool hasSysVar = false;
            var namespaceNode = nodes.Add(sysVarNamespace.Name);
            // FullPath is read only after the node has been added, because it is built from the
            // node's position in the tree.
            if (Utils.IsObsolete(namespaceNode.FullPath))
            {
                namespaceNode.ForeColor = Color.Red;
            }
            else if(sysVarNamespace.Name.Contains("AFDX"))
            {
                int i;
                // If the text after "AFDX" does not parse, i stays 0 and the node is never grayed.
                // "AFDX3" with a channel count of 2 gives 3 > 2 and turns gray.
                int.TryParse(sysVarNamespace.Name.Substring("AFDX".Length), out i);
                if(i > AFDXStatisticsMonitor.AFDXChannelCount)
                {
                    namespaceNode.ForeColor = Color.Gray;
                }
            }
            else
            {
                // Plain namespaces take the parent's color, or black at the top level. A
                // non-grayed AFDX node keeps the default color, which its children then inherit.
                namespaceNode.ForeColor = color ?? Color.Black;
            }
            namespaceNode.ImageIndex = 0;
            namespaceNode.SelectedImageIndex = 0;
            namespaceNode.Tag = sysVarNamespace;
            foreach (INamespace ns in sysVarNamespace.Subnamespaces)
            {
                // Subnamespaces are loaded before variables, and a subnamespace counts only if it
                // contains variables somewhere below it.
                hasSysVar |= LoadSysVarSubNamespace(namespaceNode.Nodes, ns, namespaceNode.ForeColor);
            }
            foreach (ISystemVariable sysVar in sysVarNamespace.Variables)
            {
                var sysvarNode = namespaceNode.Nodes.Add(sysVar.Name);
                // Image index 1 is the variable icon and 0 the namespace icon, matching the order
                // of keys in the image list.
                sysvarNode.ImageIndex = 1;
                sysvarNode.SelectedImageIndex = 1;
                sysvarNode.Tag = sysVar;
                if (Utils.IsObsolete(sysvarNode.FullPath))
                {
                    sysvarNode.ForeColor = Color.Red;
                }
                else
                {
                    sysvarNode.ForeColor = namespaceNode.ForeColor;
                }
                hasSysVar = true;
            }
            if (!hasSysVar)
            {
                nodes.Remove(namespaceNode);
            }
            return hasSysVar;
        }

        /// <summary>
        /// Rebuilds the whole tree from the current system variables: each channel namespace under
        /// "_Statistics" whose suffix parses as an integer becomes a top-level node. The tree is
        /// then sorted, the saved expansion is restored, and the first node is selected if nothing
        /// is.
        /// </summary>
        private void ReloadSysVarTree()
        {
            lblSysVar.Text = "";
            // Must be read before Clear, which removes the nodes the state is taken from.
            var savedExpansionState = GetExpansionState();
            treeViewAFDXSysVars.Nodes.Clear();
            if (AFDXStatisticsMonitor.SysVarManager != null)
            {
                var svar = AFDXStatisticsMonitor.SysVarManager.GetSystemVariables();
                if (svar != null)
                {
                    var rootNamespace = svar.RootNamespace;
                    INamespace statisticsNamespace = null;
                    foreach (var nSpace in rootNamespace.Subnamespaces)
                    {
                        if (nSpace.Name.CompareTo("_Statistics") == 0)
                        {
                            statisticsNamespace = nSpace;
                            break;
                        }
                    }
                    int channelId;
                    if (statisticsNamespace != null)
                    {
                        foreach (var nSpace in statisticsNamespace.Subnamespaces)
                        {
                            channelId = 0;
                            if (int.TryParse(nSpace.Name.Substring(Utils.kSysVarKeyWordChannel.Length), out channelId))
                            {
                                INamespace channelSysVarNamespace = nSpace;
                                // load system variables to tree ,the node in tree should contains the information of a sysvar
                                LoadSysVarSubNamespace(treeViewAFDXSysVars.Nodes, channelSysVarNamespace);                                
                            }
                        }
                    }
                }
            }
            // Sorting happens before the expansion is restored, and restoring does not depend on
            // node order because it matches by path.
            treeViewAFDXSysVars.Sort();
            SetExpansionState(savedExpansionState);
            if( treeViewAFDXSysVars.Nodes.Count > 0 && treeViewAFDXSysVars.SelectedNode == null)
            {
                treeViewAFDXSysVars.SelectedNode = treeViewAFDXSysVars.Nodes[0];
            }
        }

        private void ToolStripCollapseAll_Click(object sender, EventArgs e)
        {
            treeViewAFDXSysVars.CollapseAll();
        }

        private void ToolStripExpandAll_Click(object sender, EventArgs e)
        {
            treeViewAFDXSysVars.ExpandAll();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            AFDXStatisticsMonitor.ShowSysVarHelpPage();
        }

        private void AFDXVLSysVarManagerDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            AFDXStatisticsMonitor.ShowSysVarHelpPage();
        }

        private void TreeViewAFDXSysVars_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                treeViewAFDXSysVars.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Adjusts the context menu for the selected node: for a namespace only the action that
        /// fits its current expanded state is enabled, for a variable both are disabled. The delete
        /// item's text is a localized namespace or variable caption.
        /// </summary>
        private void ManagedContextMenu()
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            var toolStripStr = "DeleteSV";
            if (curSysVarNode.Nodes.Count != 0)
            {
                //set some context menu items new for namespace node,like collapse seleted,collapse all etc.
                toolStripStr = "DeleteNamespace";
                if (curSysVarNode.IsExpanded)
                {
                    sysVarContextMenuStripExpandSelected.Enabled = false;
                    sysVarContextMenuStripCollapseSelected.Enabled = true;
                }
                else
                {
                    sysVarContextMenuStripExpandSelected.Enabled = true;
                    sysVarContextMenuStripCollapseSelected.Enabled = false;
                }
            }
            else
            {
                sysVarContextMenuStripExpandSelected.Enabled = false;
                sysVarContextMenuStripCollapseSelected.Enabled = false;
            }

            try
            {
                sysVarContextMenuStripDelete.Text = Utils.GetSpecialText(toolStripStr);
            }
            catch (Exception e)
            {
                 MessageBox.Show(e.Message);
            }
        }

        private void SysVarContextMenuStripCollapseSelected_Click(object sender, EventArgs e)
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            curSysVarNode.Collapse();
        }

        private void SysVarContextMenuStripExpandSelected_Click(object sender, EventArgs e)
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            ExpandAllSubTreeNode(curSysVarNode); 
        }

        private void ExpandAllSubTreeNode(TreeNode node)
        {
            node.Expand();
            foreach (TreeNode subNode in node.Nodes)
            {
                ExpandAllSubTreeNode(subNode);
            }
        }

        /// <summary>
        /// Returning true consumes the key, so the tree does not also handle Delete or Insert.
        /// Escape closes through Close, which runs the FormClosed revert.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // press "Esc" to cancel and close the dialog
            if (keyData == (Keys.Escape))
            {
                Close();
                return true;
            }
            else if (keyData == Keys.Delete)
            {
                DeleteSV();
                return true;
            }
            else if (keyData == Keys.Insert)
            {
                AddSysVar();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void AFDXVLSysVarManagerDlg_Shown(object sender, EventArgs e)
        {
            // Reloads on every showing so the tree reflects variables changed while the dialog was
            // hidden.
            ReloadSysVarTree();
        }

        private void SysVarContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeViewAFDXSysVars.SelectedNode != null)
            {
                ManagedContextMenu();
            }
            else
            {
                // Cancels the menu when nothing is selected, because ManagedContextMenu reads the
                // selected node.
                e.Cancel = true;
            }
        }

        private void AFDXVLStatisticToolStripAdd_Click(object sender, EventArgs e)
        {
            AddSysVar();
        }

        /// <summary>
        /// Opens the create dialog as a modal window and preselects the selected node's full path.
        /// A surviving dialog is reused and only told the new path; the constructor arguments are
        /// passed only when a new dialog is made.
        /// </summary>
        private void AddSysVar()
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            String currentSelectedSysVarPath = null;
            if (curSysVarNode != null && curSysVarNode.Tag != null)
            {
                currentSelectedSysVarPath = GetSysVarFullPath(curSysVarNode);
            }
            // the content of ES VL symbolic name is keeping updated when just open the dialog.
            if (mAFDXVLCreateSysVarDlg == null || mAFDXVLCreateSysVarDlg.IsDisposed)
            {
                // The create dialog gets the same dictionary and list objects as this form,
                // including both cancel lists.
                mAFDXVLCreateSysVarDlg = new AFDXVLCreateSysVarDlg(AFDXStatisticsMonitor, currentSelectedSysVarPath, svESList, svVLList,ref svRemoveAfterCancel,svReaddAfterCancel);
            }
            else
            {
                mAFDXVLCreateSysVarDlg.AutoSelect(currentSelectedSysVarPath);
            }

            mAFDXVLCreateSysVarDlg.ShowDialog();
        }

        private void TreeViewAFDXSysVars_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode curSysVarNode = treeViewAFDXSysVars.SelectedNode;
            if (curSysVarNode != null && curSysVarNode.Tag != null)
            {
                var sysVarPath = GetSysVarFullPath(curSysVarNode) ;
                var startIndex = sysVarPath.IndexOf("_Statistics" + "::");
                // Shows the path without the "_Statistics::" prefix: "_Statistics::A::B" becomes
                // "A::B".
                lblSysVar.Text = startIndex < 0 ? sysVarPath : sysVarPath.Remove(startIndex, "_Statistics".Length + "::".Length);
            }
        }

        private void AFDXVLSysVarManagerDlg_VisibleChanged(object sender, EventArgs e)
        {
            lblSysVar.Text = "";
        }

        /// <summary>
        /// Shows the symbolic name of the node under the mouse as a tooltip. The node text is
        /// looked up in the ES table, then in the VL table, and the tooltip is cleared when neither
        /// has it.
        /// </summary>
        private void TreeViewAFDXSysVars_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode tn = treeViewAFDXSysVars.GetNodeAt(e.X, e.Y);
            string realEndSysName = "";
            String replacedSysVarName = "";
            if (tn != null)
            {
                //no tooltip for namespace
                if (tn.Tag != null)
                {
                    if (!svESList.TryGetValue(tn.Text, out realEndSysName) && !svVLList.TryGetValue(tn.Text, out realEndSysName))
                    {
                        toolTip1.SetToolTip(this.treeViewAFDXSysVars, "");
                        return;
                    }

                    replacedSysVarName = realEndSysName;
                    if (replacedSysVarName.Length == 0)
                    {
                        replacedSysVarName = Utils.GetSpecialText("NoSymbolicName");
                    }
                }

                // The tooltip is shown again only when the text differs from the one set for the
                // tree, and it is placed 15 pixels below the top of the node.
                if (replacedSysVarName != toolTip1.GetToolTip(treeViewAFDXSysVars))
                {
                    toolTip1.Show(replacedSysVarName, this.treeViewAFDXSysVars, e.X, tn.Bounds.Location.Y + 15);
                }
            }
            else
            {
                toolTip1.SetToolTip(this.treeViewAFDXSysVars, "");
            }
        }

        /// <summary>
        /// Replaces both lookup tables with new dictionaries, filled first from the data model and
        /// then from existing variables. The tooltip handler reads these tables, so this must run
        /// before it does.
        /// </summary>
        internal void LoadESAndVL()
        {
            svESList = new Dictionary<string, string>();
            svVLList = new Dictionary<string, string>();
            LoadESAndVLFromDataModel();
            this.LoadESAndVLFromExistingSysVar();
        }

        private void TreeViewAFDXSysVars_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(this.treeViewAFDXSysVars, "");
        }

        private void AFDXVLSysVarManagerDlg_Resize(object sender, EventArgs e)
        {
            lblSysVar.Width = Size.Width - sysVarContextMenuStrip.Size.Width;
        }

        /// <summary>
        /// The lists are cleared before Close, because Close runs the FormClosed handler, which
        /// would otherwise revert the session's changes. The clipboard copy runs after the form has
        /// closed.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            svReaddAfterCancel.Clear();
            svRemoveAfterCancel.Clear();
            Close();

            AFDXStatisticsMonitor.mSystemVariableManager.CopyToClipboard();
        }

        /// <summary>
        /// Runs on every close path (OK, Cancel, Escape, title bar) and reverts whatever is still
        /// queued: deleted variables are redefined, queued paths are undefined, and subscribers are
        /// notified.
        /// </summary>
        private void AFDXVLSysVarManager_FormClosed(object sender, FormClosedEventArgs e)
        {
            for (int i = 0; i < svReaddAfterCancel.Count; i++)
            {
                AFDXStatisticsMonitor.mSystemVariableManager.DefineSysVar(svReaddAfterCancel.ElementAt(i), false);
            }
            for (int i = 0; i < svRemoveAfterCancel.Count; i++)
            {
                // if it is not SV but a Namespace,all SV in this Namespace will be removed.                
                AFDXStatisticsMonitor.mSystemVariableManager.UndefineSysVar(svRemoveAfterCancel.ElementAt(i), false);
            }

            UndefineSVEventHandler?.Invoke();

            svReaddAfterCancel.Clear();
            svRemoveAfterCancel.Clear();
        }

        /// <summary>
        /// Click "close" button,the dialog will be closed 
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Also disposes the create dialog and removes the handler added in the constructor, since
        /// the static event would otherwise keep calling ReloadSysVarTree on this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && mAFDXVLCreateSysVarDlg != null)
            {
                mAFDXVLCreateSysVarDlg.Dispose();
            }
            AFDXVLCreateSysVarDlg.DefineSVEventHandler -= ReloadSysVarTree;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. The delete entries in the toolbar and the context menu
        /// both lead to DeleteSV, and the key names set in imageList1 give index 0 to the namespace
        /// icon and index 1 to the variable icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AFDXVLSysVarManagerDlg));
            this.treeViewAFDXSysVars = new TreeView();
            this.sysVarContextMenuStrip = new ContextMenuStrip(this.components);
            this.sysVarContextMenuStripDelete = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.sysVarContextMenuStripCollapseAll = new ToolStripMenuItem();
            this.sysVarContextMenuStripCollapseSelected = new ToolStripMenuItem();
            this.sysVarContextMenuStripExpandAll = new ToolStripMenuItem();
            this.sysVarContextMenuStripExpandSelected = new ToolStripMenuItem();
            this.buttonOK = new Button();
            this.AFDXVLStatisticToolStrip1 = new ToolStrip();
            this.AFDXVLStatisticToolStripDelete = new ToolStripButton();
            this.AFDXVLStatisticToolStripAdd = new ToolStripButton();
            this.AFDXVLStatisticToolStripCollapseAll = new ToolStripButton();
            this.AFDXVLStatisticToolStripExpandAll = new ToolStripButton();
            this.imageList1 = new ImageList(this.components);
            this.buttonHelp = new Button();
            this.lblSysVar = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.btnCancel = new Button();
            this.sysVarContextMenuStrip.SuspendLayout();
            this.AFDXVLStatisticToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewAFDXSysVars
            // 
            resources.ApplyResources(this.treeViewAFDXSysVars, "treeViewAFDXSysVars");
            this.treeViewAFDXSysVars.ContextMenuStrip = this.sysVarContextMenuStrip;
            this.treeViewAFDXSysVars.Name = "treeViewAFDXSysVars";
            this.treeViewAFDXSysVars.AfterSelect += new TreeViewEventHandler(this.TreeViewAFDXSysVars_AfterSelect);
            this.treeViewAFDXSysVars.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.TreeViewAFDXSysVars_NodeMouseClick);
            this.treeViewAFDXSysVars.MouseLeave += new EventHandler(this.TreeViewAFDXSysVars_MouseLeave);
            this.treeViewAFDXSysVars.MouseMove += new MouseEventHandler(this.TreeViewAFDXSysVars_MouseMove);
            // 
            // sysVarContextMenuStrip
            // 
            this.sysVarContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.sysVarContextMenuStripDelete,
                this.toolStripSeparator1,
                this.sysVarContextMenuStripCollapseAll,
                this.sysVarContextMenuStripCollapseSelected,
                this.sysVarContextMenuStripExpandAll,
                this.sysVarContextMenuStripExpandSelected});
            this.sysVarContextMenuStrip.Name = "sysVarContextMenuStrip";
            resources.ApplyResources(this.sysVarContextMenuStrip, "sysVarContextMenuStrip");
            this.sysVarContextMenuStrip.Opening += new CancelEventHandler(this.SysVarContextMenuStrip_Opening);
            // 
            // sysVarContextMenuStripDelete
            // 
            this.sysVarContextMenuStripDelete.Image = StatMonResources.IconReset;
            this.sysVarContextMenuStripDelete.Name = "sysVarContextMenuStripDelete";
            resources.ApplyResources(this.sysVarContextMenuStripDelete, "sysVarContextMenuStripDelete");
            this.sysVarContextMenuStripDelete.Click += new EventHandler(this.ButtonUndefineSV_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // sysVarContextMenuStripCollapseAll
            // 
            this.sysVarContextMenuStripCollapseAll.Image = StatMonResources.IconCollapse;
            this.sysVarContextMenuStripCollapseAll.Name = "sysVarContextMenuStripCollapseAll";
            resources.ApplyResources(this.sysVarContextMenuStripCollapseAll, "sysVarContextMenuStripCollapseAll");
            this.sysVarContextMenuStripCollapseAll.Click += new EventHandler(this.ToolStripCollapseAll_Click);
            // 
            // sysVarContextMenuStripCollapseSelected
            // 
            this.sysVarContextMenuStripCollapseSelected.Name = "sysVarContextMenuStripCollapseSelected";
            resources.ApplyResources(this.sysVarContextMenuStripCollapseSelected, "sysVarContextMenuStripCollapseSelected");
            this.sysVarContextMenuStripCollapseSelected.Click += new EventHandler(this.SysVarContextMenuStripCollapseSelected_Click);
            // 
            // sysVarContextMenuStripExpandAll
            // 
            this.sysVarContextMenuStripExpandAll.Image = StatMonResources.IconExpand;
            this.sysVarContextMenuStripExpandAll.Name = "sysVarContextMenuStripExpandAll";
            resources.ApplyResources(this.sysVarContextMenuStripExpandAll, "sysVarContextMenuStripExpandAll");
            this.sysVarContextMenuStripExpandAll.Click += new EventHandler(this.ToolStripExpandAll_Click);
            // 
            // sysVarContextMenuStripExpandSelected
            // 
            this.sysVarContextMenuStripExpandSelected.Name = "sysVarContextMenuStripExpandSelected";
            resources.ApplyResources(this.sysVarContextMenuStripExpandSelected, "sysVarContextMenuStripExpandSelected");
            this.sysVarContextMenuStripExpandSelected.Click += new EventHandler(this.SysVarContextMenuStripExpandSelected_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // AFDXVLStatisticToolStrip1
            // 
            resources.ApplyResources(this.AFDXVLStatisticToolStrip1, "AFDXVLStatisticToolStrip1");
            this.AFDXVLStatisticToolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.AFDXVLStatisticToolStrip1.Items.AddRange(new ToolStripItem[] {
                this.AFDXVLStatisticToolStripDelete,
                this.AFDXVLStatisticToolStripAdd,
                this.AFDXVLStatisticToolStripCollapseAll,
                this.AFDXVLStatisticToolStripExpandAll});
            this.AFDXVLStatisticToolStrip1.Name = "AFDXVLStatisticToolStrip1";
            this.AFDXVLStatisticToolStrip1.TabStop = true;
            // 
            // AFDXVLStatisticToolStripDelete
            // 
            this.AFDXVLStatisticToolStripDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AFDXVLStatisticToolStripDelete.Image = StatMonResources.IconReset;
            resources.ApplyResources(this.AFDXVLStatisticToolStripDelete, "AFDXVLStatisticToolStripDelete");
            this.AFDXVLStatisticToolStripDelete.Name = "AFDXVLStatisticToolStripDelete";
            this.AFDXVLStatisticToolStripDelete.Click += new EventHandler(this.ToolStripUndefine_Click);
            // 
            // AFDXVLStatisticToolStripAdd
            // 
            this.AFDXVLStatisticToolStripAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AFDXVLStatisticToolStripAdd.Image = StatMonResources.IconPlus;
            resources.ApplyResources(this.AFDXVLStatisticToolStripAdd, "AFDXVLStatisticToolStripAdd");
            this.AFDXVLStatisticToolStripAdd.Name = "AFDXVLStatisticToolStripAdd";
            this.AFDXVLStatisticToolStripAdd.Click += new EventHandler(this.AFDXVLStatisticToolStripAdd_Click);
            // 
            // AFDXVLStatisticToolStripCollapseAll
            // 
            this.AFDXVLStatisticToolStripCollapseAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AFDXVLStatisticToolStripCollapseAll.Image = StatMonResources.IconCollapse;
            resources.ApplyResources(this.AFDXVLStatisticToolStripCollapseAll, "AFDXVLStatisticToolStripCollapseAll");
            this.AFDXVLStatisticToolStripCollapseAll.Name = "AFDXVLStatisticToolStripCollapseAll";
            this.AFDXVLStatisticToolStripCollapseAll.Click += new EventHandler(this.ToolStripCollapseAll_Click);
            // 
            // AFDXVLStatisticToolStripExpandAll
            // 
            this.AFDXVLStatisticToolStripExpandAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AFDXVLStatisticToolStripExpandAll.Image = StatMonResources.IconExpand;
            resources.ApplyResources(this.AFDXVLStatisticToolStripExpandAll, "AFDXVLStatisticToolStripExpandAll");
            this.AFDXVLStatisticToolStripExpandAll.Name = "AFDXVLStatisticToolStripExpandAll";
            this.AFDXVLStatisticToolStripExpandAll.Click += new EventHandler(this.ToolStripExpandAll_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "NameSpaceSysVariable.png");
            this.imageList1.Images.SetKeyName(1, "SystemVariable.png");
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.ButtonHelp_Click);
            // 
            // lblSysVar
            // 
            this.lblSysVar.AutoEllipsis = true;
            this.lblSysVar.BackColor = SystemColors.Control;
            this.lblSysVar.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblSysVar, "lblSysVar");
            this.lblSysVar.Name = "lblSysVar";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // AFDXVLSysVarManagerDlg
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeViewAFDXSysVars);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.lblSysVar);
            this.Controls.Add(this.AFDXVLStatisticToolStrip1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFDXVLSysVarManagerDlg";
            this.ShowInTaskbar = false;
            this.FormClosed += new FormClosedEventHandler(this.AFDXVLSysVarManager_FormClosed);
            this.Shown += new EventHandler(this.AFDXVLSysVarManagerDlg_Shown);
            this.VisibleChanged += new EventHandler(this.AFDXVLSysVarManagerDlg_VisibleChanged);
            this.HelpRequested += new HelpEventHandler(this.AFDXVLSysVarManagerDlg_HelpRequested);
            this.Resize += new EventHandler(this.AFDXVLSysVarManagerDlg_Resize);
            this.sysVarContextMenuStrip.ResumeLayout(false);
            this.AFDXVLStatisticToolStrip1.ResumeLayout(false);
            this.AFDXVLStatisticToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
