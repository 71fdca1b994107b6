// Stand-in for the host measurement application's data exchange (clipboard and drag and drop of
// symbols): a plain replacement that lets the plug-in run.
//
// Drag and drop: under Mono (X11), Control.DoDragDrop on a shown control runs a modal drag loop
// that only ends on a mouse button release or Esc. Called without a pressed mouse button, as the
// plug-in does from its drag handler, it never returns; from a control that has no window it
// returns at once and drags nothing. So DragDataList does not start a drag: it keeps the names as
// the current drag data (DragAndDrop.CurrentDragData, text) and prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HostStandIn;

namespace Vector.CANalyzer.DataExchange
{
    /// <summary>Kinds of symbols.</summary>
    public enum SymbolItemType
    {
        SystemVariable
    }

    /// <summary>One symbol to exchange.</summary>
    public class SymbolSelectionItem
    {
        public SymbolItemType ItemType { get; set; }
        public string EnvVarName { get; set; }
        public BusType BusType { get; set; }
    }

    /// <summary>A list of symbols to exchange.</summary>
    public interface IExchangeDataList : IDisposable
    {
        void AddSymbolicData(SymbolSelectionItem item, object data);
    }

    /// <summary>Creates exchange lists.</summary>
    public static class DataExchangeFactory
    {
        public static IExchangeDataList CreateExchangeDataList()
        {
            return new ExchangeDataList();
        }
    }

    /// <summary>Puts symbols on the clipboard.</summary>
    public static class Clipboard
    {
        /// <summary>Puts the variable names on the clipboard as text, one per line.</summary>
        public static void CopyDataList(IExchangeDataList list)
        {
            System.Windows.Forms.Clipboard.SetText(((ExchangeDataList)list).GetText());
        }
    }

    /// <summary>Drags symbols.</summary>
    public static class DragAndDrop
    {
        /// <summary>The data of the last drag (text: the variable names, one per line).</summary>
        public static DataObject CurrentDragData { get; private set; }

        /// <summary>Keeps the names as the current drag data and prints them (see the top comment).</summary>
        public static void DragDataList(IExchangeDataList list)
        {
            string text = ((ExchangeDataList)list).GetText();
            CurrentDragData = new DataObject(DataFormats.Text, text);
            Console.WriteLine("Drag: " + text.Replace(Environment.NewLine, ", "));
        }
    }
}

namespace HostStandIn
{
    using Vector.CANalyzer.DataExchange;

    /// <summary>A list of symbols to exchange.</summary>
    public class ExchangeDataList : IExchangeDataList
    {
        public List<SymbolSelectionItem> Items { get; } = new List<SymbolSelectionItem>();

        public void AddSymbolicData(SymbolSelectionItem item, object data)
        {
            Items.Add(item);
        }

        /// <summary>The variable names, one per line.</summary>
        public string GetText()
        {
            return string.Join(Environment.NewLine, Items.Select(i => i.EnvVarName));
        }

        public void Dispose()
        {
            Items.Clear();
        }
    }
}
