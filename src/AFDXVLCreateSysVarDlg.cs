/*
 * Builds the name of a statistics system variable from a channel, an optional end system, an
 * optional virtual link and a statistic, shows it in a preview label, and defines it under
 * "_Statistics::" through the monitor's system variable manager. The constructor fills the combo
 * boxes from the lookup dictionaries and can preselect them from an existing variable name. Every
 * selection or typing change calls UpdateSysVarPreview, which runs IsComposedSysVarValid to
 * rebuild the preview text and decide whether Apply is enabled. Apply and OK call AddNewSV, which
 * records each variable it defines in svWaitingForCancel; FormClosed undefines whatever is still
 * in that list, and OK empties it first so its variables are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vector.CANoe.SystemVariables;
using System.Drawing;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    public partial class AFDXVLCreateSysVarDlg : Form
    {
        /// <summary>
        /// Static, so one handler list serves every instance of the dialog; it is raised after each
        /// define attempt in AddNewSV and again when the dialog closes.
        /// </summary>
        public static event defineSVEventHandler DefineSVEventHandler;

        /// <summary>
        /// InitializeComponent must run before LoadComboBoxFromSysVar, which fills the controls,
        /// and LoadComboBoxFromSysVar must run before AutoSelect, which reads Items[0] and the
        /// svCHList and svSVList lookups. The dictionaries and lists are stored as the caller's own
        /// objects, so entries added here are seen by the caller. The subscription to
        /// UndefineSVEventHandler is removed again in Dispose.
        /// </summary>
        public AFDXVLCreateSysVarDlg(StatisticsMonitor statMonitor, string selectedElt, Dictionary<string, string> sESList, Dictionary<string, string> sVLList, ref List<string> definedToCancelInMainDialog, List<string> undefinedWaitingForCancelInMainDialog)
        {
            InitializeComponent();

            this.mStatMonitor = statMonitor;

            svESList = sESList;
            svVLList = sVLList;

            svDefinedToCancelInMainDialog = definedToCancelInMainDialog;
            svUndefinedWaitingForCancelInMainDialog = undefinedWaitingForCancelInMainDialog;

            LoadComboBoxFromSysVar();
            AutoSelect(selectedElt);

            //Register to events AFDXVLSysVarManagerDlg.UndefineSVEventHandler
            AFDXVLSysVarManagerDlg.UndefineSVEventHandler += UpdateSysVarPreview;
        }

        /// <summary>
        /// The combo boxes are sorted, so index 0 is the alphabetically first entry, not the first
        /// one added. A name such as "_Statistics::AFDX1::ES_1_2::VL_10::&lt;stat key&gt;" splits
        /// on "::" into segments, and each segment is matched by its prefix to one combo box.
        /// </summary>
        internal void AutoSelect(string selectedElt)
        {
            cbSVSelection.SelectedIndex = 0;
            cbCHSelection.SelectedIndex = 0;

            if (selectedElt != null)
            {
                //Reset required cb
                cbVLSelection.Text = "";
                cbESSelection.Text = "";

                //Autoselect the combbox
                string[] tags = { "::" };
                string[] elts = selectedElt.Split(tags, StringSplitOptions.None);

                foreach (string elt in elts)
                {
                    if (!elt.StartsWith("_Statistics"))
                    {
                        if (elt.StartsWith("AFDX"))
                        {
                            // The initial value is discarded because TryGetValue always assigns
                            // its out argument; on a miss the channel keeps the selection made
                            // above.
                            string chText = cbCHSelection.Items[0].ToString();

                            // svCHList keys are the compact channel ids built in
                            // LoadComboBoxFromSysVar, so "AFDX1" finds the full display text of
                            // that channel.
                            if (svCHList.TryGetValue(elt, out chText))
                            {
                                cbCHSelection.Text = chText;
                            }
                        }
                        else if (elt.StartsWith("ES_"))
                        {
                            string es;

                            if (svESList.TryGetValue(elt, out es))
                            {
                                // An empty value means the end system has no alias, so the key
                                // itself is shown, matching the item text LoadComboBoxFromSysVar
                                // used.
                                if (es.Length == 0)
                                    cbESSelection.Text = elt;
                                else
                                    cbESSelection.Text = es;
                            }
                        }
                        else if (elt.StartsWith("VL_"))
                        {
                            string vl;

                            if (svVLList.TryGetValue(elt, out vl))
                            {
                                if (vl.Length == 0)
                                    cbVLSelection.Text = elt;
                                else
                                    cbVLSelection.Text = vl;
                            }
                        }
                        else
                        {
                            // Any segment without a known prefix is treated as a statistic key and
                            // mapped back to its display text.
                            string stat = cbSVSelection.Items[0].ToString();

                            if (svSVList.TryGetValue(elt, out stat))
                            {
                                cbSVSelection.Text = stat;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// svSVList and svCHList are filled with Dictionary.Add and keep their entries, so a second
        /// call would throw ArgumentException on the first duplicate key.
        /// </summary>
        public void LoadComboBoxFromSysVar()
        {
            foreach (string stat in Utils.GetStatisticTypeAsStringList())
            {
                svSVList.Add(Utils.GetStatisticTypeStringAsSV(stat), stat);

                cbSVSelection.Items.Add(stat);
            }

            foreach (string tx in mStatMonitor.GetChannelTextList())
            {
                // The compact id is the text before the first '-', trimmed and with all spaces
                // removed, for example "AFDX 1 - Net" becomes "AFDX1"; IsComposedSysVarValid
                // derives the name part the same way.
                string[] tempText = tx.Split('-');

                string txSV = tempText[0].Trim().Replace(" ", "");

                cbCHSelection.Items.Add(tx);

                svCHList.Add(txSV, tx);
            }

            foreach (KeyValuePair<string, string> element in svESList)
            {
                // A known key is listed by its alias when one exists, otherwise by the key itself.
                cbESSelection.Items.Add(element.Value.Length == 0 ? element.Key : element.Value);
            }

            foreach (KeyValuePair<string, string> element in svVLList)
            {
                cbVLSelection.Items.Add(element.Value.Length == 0 ? element.Key : element.Value);
            }
        }

        /// <summary>
        /// All combo box handlers only refresh the preview; the end system and virtual link boxes
        /// are editable, so they also refresh on TextUpdate while the user types.
        /// </summary>
        private void CbESSelection_SelectedIndexChanged(object sender,
            System.EventArgs e)
        {
            UpdateSysVarPreview();
        }

        private void CbESSelection_TextUpdate(object sender,
            System.EventArgs e)
        {
            UpdateSysVarPreview();
        }

        private void CbVLSelection_SelectedIndexChanged(object sender,
            System.EventArgs e)
        {
            UpdateSysVarPreview();
        }

        private void CbVLSelection_TextUpdate(object sender,
            System.EventArgs e)
        {
            UpdateSysVarPreview();
        }

        private void CbNetworkSelection_SelectedIndexChanged(object sender,
            System.EventArgs e)
        {
            UpdateSysVarPreview();
        }

        private void CbSVSelection_SelectedIndexChanged(object sender,
            System.EventArgs e)
        {
            UpdateSysVarPreview();
        }

        /// <summary>
        /// Has three outcomes: an invalid name turns the preview red and disables Apply, an already
        /// defined name disables Apply with normal colour, and any other name enables Apply.
        /// </summary>
        private void UpdateSysVarPreview()
        {
            if (IsComposedSysVarValid() == false)
            {
                lblSysVar.BackColor = System.Drawing.Color.FromArgb(255, 180, 180);
                btnApply.Enabled = false;
                return;
            }

            // Relies on lblSysVar.Text having just been rebuilt by the validity check above.
            if (mStatMonitor.mSystemVariableManager.IsSysVarDefine("_Statistics::" + lblSysVar.Text))
            {
                lblSysVar.BackColor = System.Drawing.SystemColors.Control;
                btnApply.Enabled = false;
                return;
            }

            lblSysVar.BackColor = System.Drawing.SystemColors.Control;
            btnApply.Enabled = true;
        }

        private void BtnHelp_Click(object sender, EventArgs e)
        {
            this.ShowCreateSysVarHelpPage();
        }

        private void AFDXVLCreateSysVarDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.ShowCreateSysVarHelpPage();
        }

        /// <summary>
        /// Does nothing when the monitor or its Application is null.
        /// </summary>
        private void ShowCreateSysVarHelpPage()
        {
            if (mStatMonitor != null && (mStatMonitor.Application != null))
            {
                mStatMonitor.Application.ShowHelp(3063);
            }
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            AddNewSV();
            // Refreshing after the define disables Apply, since the variable now exists.
            UpdateSysVarPreview();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // OK creates the previewed variable only when Apply would be allowed; invalid input
            // goes to AddNewSV as well, which reports it.
            if (btnApply.Enabled || !IsComposedSysVarValid())
            {
                AddNewSV();
            }

            //svWaitingForCancel contains definitively defined SystemVariable
            svWaitingForCancel.Clear();
            
            // Because svWaitingForCancel was just emptied, the FormClosed handler undefines
            // nothing and the variables created in this session are kept.
            Close();
        }

        /// <summary>
        /// Closing without clearing svWaitingForCancel lets the FormClosed handler undefine every
        /// variable Apply created in this session; closing the window any other way has the same
        /// effect.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        //Get Sys Var created but not accepted, and remove them
        List<string> svWaitingForCancel = new List<string>();

        /// <summary>
        /// Each remaining variable is undefined and removed from the main dialog's
        /// defined-to-cancel list, since it no longer exists; the event is then raised so listeners
        /// can refresh.
        /// </summary>
        private void AFDXVLCreateSysVarDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Get Sys variable created but not OK.
            for (int i = 0; i < svWaitingForCancel.Count;i++)
            {
                string svid = svWaitingForCancel.ElementAt(i);

                mStatMonitor.mSystemVariableManager.UndefineSysVar(svid, false);

                if (svDefinedToCancelInMainDialog.Contains(svid))
                {
                    svDefinedToCancelInMainDialog.Remove(svid);
                }
            }

            if (DefineSVEventHandler != null)
                DefineSVEventHandler();
        }

        /// <summary>
        /// On invalid input nothing is defined and an error is pushed instead. Otherwise the
        /// variable is defined; only when DefineSysVar reports true is it recorded for rollback on
        /// close and handed to the main dialog, unless the main dialog already holds that name in
        /// its pending-undefine list.
        /// </summary>
        private void AddNewSV()
        {
            if (IsComposedSysVarValid() == false)
            {
                // mError starts with a line break and gains one line per failed rule, so the
                // message lists every reason found by the last validity check.
                string err = Utils.GetSpecialText("InvalidSysVar") + "'" + lblSysVar.Text + "'" + Environment.NewLine + mError;

                mStatMonitor.PushError(Utils.GetSpecialText("AFDXVLStatistics") + " : " + err);

                return;
            }

            string sv = "_Statistics::" + lblSysVar.Text;

            bool bResult = mStatMonitor.mSystemVariableManager.DefineSysVar(sv, true);

            
            //Update MainDlg if necessary
            if (DefineSVEventHandler != null)
                DefineSVEventHandler();

            // Typed end system and virtual link entries are kept only when they were part of the
            // name, that is when "all" is not checked.
            if (!cbxAll.Checked)
            {
                AddNewInput(cbESSelection, svESList);
                AddNewInput(cbVLSelection, svVLList);
            }

            if (bResult == true)
            {
                svWaitingForCancel.Add(sv);

                if (svUndefinedWaitingForCancelInMainDialog.Contains(sv) == false)
                {
                    svDefinedToCancelInMainDialog.Add(sv);
                }
            }
        }

        /// <summary>
        /// Known keys with an alias are replaced by that alias in the box. Unknown text that is not
        /// already an item, such as a newly typed "ES_3_4", is added both as an item and as a key
        /// with an empty alias. Text equal to an existing alias is already an item and is left
        /// alone, and empty text changes nothing.
        /// </summary>
        private static void AddNewInput(ComboBox cb, Dictionary<string, string> dict)
        {
            //Check if entry has no alies
            if (cb.Text.Length > 0)
            {
                string val;

                if (dict.TryGetValue(cb.Text, out val))
                {
                    if (val.Length > 0)
                    {
                        cb.Text = val;
                    }
                }
                else
                {
                    if (cb.Items.Contains(cb.Text) == false)
                    {
                        cb.Items.Add(cb.Text);

                        dict.Add(cb.Text, "");
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the name is valid and leaves the reasons in mError. Example: channel
        /// "AFDX 1 - Net", end system "ES_1_2", virtual link "VL_10" and a statistic give "AFDX1:",
        /// then "AFDX1::ES_1_2:", then "AFDX1::ES_1_2::VL_10:", then
        /// "AFDX1::ES_1_2::VL_10::&lt;stat key&gt;".
        /// </summary>
        private bool IsComposedSysVarValid()
        {
            bool bVLChanged = false, bESChanged = false;

            bool bResult = true;

            mError = "\n";

            // The preview label is rebuilt from scratch on every check. UpdateSysVarPreview and
            // AddNewSV read lblSysVar.Text afterwards as the variable name, so this method must
            // run before either of them uses it.
            lblSysVar.Text = "";

            //Valide Selected Channel
            if (cbCHSelection.Text.Length > 0)
            {
                string[] tempText = cbCHSelection.Text.Split('-');

                string sv = tempText[0].Trim().Replace(" ", "");

                lblSysVar.Text = sv + ":";
            }

            //Valide Selected ES
            if (cbESSelection.Text.Length > 0 && cbxAll.Checked==false)
            {
                bResult &= SelectedESIsValid(true);

                bESChanged = true;
            }

            //Valide selected VL
            if (cbVLSelection.Text.Length > 0 && cbxAll.Checked == false)
            {
                bResult &= SelectedVLIsValid(true);

                bVLChanged = true;
            }

            //Valide Statistics Item
            if (cbSVSelection.Text.Length > 0)
            {
                // A reverse lookup from display text to key; with no match FirstOrDefault yields a
                // default pair whose null Key adds nothing, so the text ends in ":" and fails the
                // missing-statistic rule below.
                string stat = svSVList.FirstOrDefault(x => x.Value == cbSVSelection.Text).Key;

                lblSysVar.Text += ":" + stat;

                // Statistics whose text begins with "Min" need both an end system and a virtual
                // link in the name.
                if (cbSVSelection.Text.StartsWith("Min"))
                {
                    if (bVLChanged == false || bESChanged == false)
                    {
                        mError += Utils.GetSpecialText("ErrorMinBag") + Environment.NewLine;

                        bResult = false;
                    }
                }
            }

            // A leading ':' means no channel part was written.
            if (lblSysVar.Text.StartsWith(":"))
            {
                mError += Utils.GetSpecialText("ErrorMissingChannel") + Environment.NewLine;

                bResult = false;
            }

            // A trailing ':' means no statistic key followed, for example "AFDX1:" or
            // "AFDX1::ES_1_2:".
            if (lblSysVar.Text.EndsWith(":"))
            {
                mError += Utils.GetSpecialText("ErrorMissingStat") + Environment.NewLine;

                bResult = false;
            }

            if (bVLChanged == true && bESChanged == false)
            {
                mError += Utils.GetSpecialText("ErrorMissingES") + Environment.NewLine;

                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// The text is taken as a key, else as an alias mapped back to its key, else as typed; in
        /// every case the result is uppercased, except that an alias mapped back keeps the key's
        /// own casing. It must read ES_&lt;a&gt;_&lt;b&gt; with both numbers from 0 to 255; a
        /// missing second part or a non-number throws and is caught as a format error. Even an
        /// invalid value is appended, so the preview shows what was entered.
        /// </summary>
        private bool SelectedESIsValid(bool updateLblSysVar)
        {
            bool result = true;

            string stat = cbESSelection.Text.ToUpper();

            if (svESList.ContainsKey(cbESSelection.Text) == false)
            {
                stat = svESList.FirstOrDefault(x => x.Value == cbESSelection.Text).Key;

                if (stat == null)
                {
                    stat = cbESSelection.Text.ToUpper();
                }
            }

            if (stat.StartsWith("ES_") == false)
            {
                mError += Utils.GetSpecialText("ErrorESFormat") + Environment.NewLine;

                result = false;
            }
            else
            {
                try
                {
                    string[] eltES = stat.Substring("ES_".Length).Split('_');

                    int es = System.Int32.Parse(eltES[0]);

                    if (es < 0 || es > 255)
                    {
                        mError += Utils.GetSpecialText("ErrorESFormat") + Environment.NewLine;

                        result = false;
                    }
                    else
                    {
                        // Rewriting through int drops leading zeros, so "ES_01_002" becomes
                        // "ES_1_2"; any parts after the second are left out of the rebuilt name.
                        eltES[0] = es.ToString();
                    }


                    es = System.Int32.Parse(eltES[1]);

                    if (es < 0 || es > 255)
                    {
                        mError += Utils.GetSpecialText("ErrorESFormat") + Environment.NewLine;

                        result = false;
                    }
                    else if (result == true)
                    {
                        // Rebuilds the name only when both numbers passed.
                        stat =  "ES_" + eltES[0] + "_" + es;
                    }
                }
                catch (Exception)
                {
                    mError += Utils.GetSpecialText("ErrorESFormat") + Environment.NewLine;

                    result = false;
                }
            }

            if (updateLblSysVar == true)
            {
                lblSysVar.Text += ":" + stat+":";
            }

            return result;
        }

        /// <summary>
        /// Resolves the text the same way as SelectedESIsValid, then requires VL_&lt;n&gt; with n
        /// from 0 to 65535, for example "VL_007" becomes "VL_7"; anything after the prefix that is
        /// not a single integer fails the parse and is reported as a format error.
        /// </summary>
        private bool SelectedVLIsValid(bool updateSysVarPreview)
        {
            bool result = true;

            string stat = cbVLSelection.Text.ToUpper();

            if (svVLList.ContainsKey(cbVLSelection.Text) == false)
            {
                stat = svVLList.FirstOrDefault(x => x.Value == cbVLSelection.Text).Key;

                if (stat == null)
                {
                    stat = cbVLSelection.Text.ToUpper();
                }
            }

            if (stat.StartsWith("VL_") == false)
            {
                mError += Utils.GetSpecialText("ErrorVLFormat") + Environment.NewLine;

                result = false;
            }
            else
            {
                try
                {
                    int vl = System.Int32.Parse(stat.Substring("VL_".Length));

                    if (vl < 0 || vl > 65535)
                    {
                        mError += Utils.GetSpecialText("ErrorVLFormat") + Environment.NewLine;

                        result = false;
                    }
                    else
                    {
                        stat = "VL_" + vl;
                    }
                }
                catch (Exception)
                {
                    mError += Utils.GetSpecialText("ErrorVLFormat") + Environment.NewLine;

                    result = false;
                }
            }

            if (updateSysVarPreview == true)
            {
                lblSysVar.Text += ":" + stat+":";
            }

            return result;
        }

        /// <summary>
        /// When checked, IsComposedSysVarValid ignores the end system and virtual link, so the name
        /// holds only channel and statistic.
        /// </summary>
        private void CbxAll_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSysVarPreview();

            if (cbxAll.Checked == true)
            {
                cbESSelection.Enabled = cbVLSelection.Enabled = false;
            }
            else
            {
                cbESSelection.Enabled = cbVLSelection.Enabled = true;
            }
        }

        /// <summary>
        /// Both map a key such as "ES_1_2" to an alias, with an empty alias meaning none; they
        /// belong to the caller and gain entries through AddNewInput.
        /// </summary>
        private Dictionary<string, string> svESList;
        private Dictionary<string, string> svVLList;
        /// <summary>
        /// Maps the compact channel id to the channel's full display text.
        /// </summary>
        private Dictionary<string, string> svCHList = new Dictionary<string, string>();
        /// <summary>
        /// Maps a statistic key to the text shown in cbSVSelection.
        /// </summary>
        private Dictionary<string, string> svSVList = new Dictionary<string, string>();

        /// <summary>
        /// Reset and filled by each call to IsComposedSysVarValid and read by AddNewSV for its
        /// error message.
        /// </summary>
        private string mError;
        private StatisticsMonitor mStatMonitor;

        /// <summary>
        /// Shared with the main dialog: variables defined here that it may have to cancel, and
        /// names it has pending for undefine.
        /// </summary>
        private List<string> svDefinedToCancelInMainDialog;
        private List<string> svUndefinedWaitingForCancelInMainDialog;
    }
}
