/*
 * Defines and removes system variables under the AFDX statistics handle taken from the
 * application, and reports each successful definition and each removal back to the application.
 * Newly defined paths can be queued in a pending list. CopyToClipboard turns that list, or a given
 * one, into system-variable symbol items, then copies or drags them, empties the list and starts a
 * new exchange list. Undefining a variable or namespace first drops the matching paths from the
 * pending list, so a removed variable is not exported later.
 */
using System;
using System.Collections.Generic;
using Vector.CANalyzer.DataExchange;
using Vector.CANoe.SystemVariables;
using System.Linq;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    public class VSystemVariableManager
    {
        /// <summary>
        /// Handle obtained once in the constructor and passed with every definition and
        /// undefinition.
        /// </summary>
        private ulong handleSV;
        private IApplication mApplication;
        private IExchangeDataList dataListForClipboard;
        /// <summary>
        /// Paths defined with useClipBoard set that wait for the next parameterless
        /// CopyToClipboard, which empties this list.
        /// </summary>
        private List<string> mListForClipboard = new List<string>();

        public VSystemVariableManager(IApplication appli)
        {
            mApplication = appli;
            handleSV = ((IAFDXApplication)mApplication).GetAFDXStatisticsSystemVariableHandle();
            dataListForClipboard = DataExchangeFactory.CreateExchangeDataList();
        }
        public bool UndefineSysVar(string path, bool isNamespace = false)
        {
            if (isNamespace)
            {
                for (int i = 0; i < mListForClipboard.Count; i++)
                {
                    // Every path inside the namespace is dropped from the pending list; the "::"
                    // keeps a namespace such as VL_10 out when VL_1 is removed.
                    if (mListForClipboard.ElementAt(i).StartsWith(path + Utils.kSysVarSeparator))
                    {
                        mListForClipboard.RemoveAt(i);
                        // RemoveAt shifts the next element into slot i, so i is stepped back to
                        // check that element too.
                        i--;
                    }
                }
                ((IAFDXApplication)mApplication).VLNamespaceRemoved(path);
                // The pending list is pruned and the application notified before the namespace is
                // undefined; the manager's result is returned as is.
                return mApplication.SystemVariableManagerWritable.UndefineNamespace(path, handleSV);
            }
            else
            {
                if (mListForClipboard.Contains(path))
                {
                    mListForClipboard.Remove(path);
                }
                ((IAFDXApplication)mApplication).VLSysVarRemoved(path);
                return mApplication.SystemVariableManagerWritable.UndefineVariable(path, handleSV);
            }
        }
        public bool DefineSysVar(string fullPath, bool useClipBoard = true)
        {
            // The data type comes from the path; doubles get a double parameter and every other
            // type gets an int one.
            SVDataType type = StatisticAttribute.Type2SVDataType(Utils.GetAttributeTypeFromSV(fullPath));
            // An existing variable is reported in the write window and false is returned, so
            // neither the application nor the pending list is touched.
            if (IsSysVarDefine(fullPath))
            {
                string msg = Utils.GetSpecialText("SystemVariable") + " '" + fullPath + "' " + Utils.GetSpecialText("AlreadyExist");
                mApplication.WriteWindow.Write(Utils.kWriteWindowCodeAFDX, Utils.kWriteWindowCodeError, new string[] { Utils.GetSpecialText("AFDXVLStatistics") + " : " + msg });
                return false;
            }
            SVDefinitionParameter parameter;
            if (type == SVDataType.SVDataTypeDouble)
            {
                parameter = new SVDefinitionParameter(fullPath, AnlyzLocalType.Network, true, handleSV, 0d, 0d, (double?)null);
            }
            else
            {
                int min = 0, max = 0;
                parameter = new SVDefinitionParameter(fullPath, AnlyzLocalType.Network, true, handleSV, min, max, (int?)null);
            }
            // Example: "_Statistics::VL_1::Frames" skips 11 + 2 = 13 characters and gives the
            // comment "VL_1::Frames"; other paths are used whole.
            string varName = fullPath.StartsWith("_Statistics") ? fullPath.Substring("_Statistics".Length + "::".Length) : fullPath;
            parameter.Comment = varName;
            parameter.Unit = Utils.GetVLStatisticUnit(fullPath);
            bool res = mApplication.SystemVariableManagerWritable.DefineVariable(parameter);
            // Only a successful definition notifies the application and, when useClipBoard is set,
            // queues the path.
            if (res)
            {
                ((IAFDXApplication)mApplication).VLSysVarAdded(fullPath);
                if (useClipBoard)
                {
                    mListForClipboard.Add(fullPath);
                }
            }
            return res;
        }
        internal void CopyToClipboard()
        {
            CopyToClipboard(mListForClipboard);
        }
        /// <summary>
        /// An empty list does nothing. Otherwise the given list is cleared after its items are
        /// added, which empties mListForClipboard when called through the parameterless overload.
        /// </summary>
        internal void CopyToClipboard(List<string> list, bool doDragAndDrop = false)
        {
            if (list.Count > 0)
            {
                //put copied sysVar in mapplication to get in outside of the windows
                for (int i = 0; i < list.Count; i++)
                {
                    SymbolSelectionItem ssi = new SymbolSelectionItem();
                    ssi.ItemType = SymbolItemType.SystemVariable;
                    ssi.EnvVarName = list.ElementAt(i);
                    ssi.BusType = BusType.Any;
                    this.dataListForClipboard.AddSymbolicData(ssi, null);
                }
                list.Clear();
                if (doDragAndDrop)
                { 
                    DataExchange.DragAndDrop.DragDataList(this.dataListForClipboard);
                }
                else
                {
                    DataExchange.Clipboard.CopyDataList(this.dataListForClipboard);
                }
                // After the copy or drag, the exchange list is disposed and replaced, so the next
                // call adds its items to a fresh list.
                dataListForClipboard.Dispose();

                dataListForClipboard = DataExchangeFactory.CreateExchangeDataList();


            }
        }

        /// <summary>
        /// A path counts as defined when the writable manager returns a variable for it.
        /// </summary>
        internal bool IsSysVarDefine(string fullPath)
        {
            return mApplication.SystemVariableManagerWritable.GetSystemVariable(fullPath) != null;
        }
    }


    public delegate void defineSVEventHandler();
}
