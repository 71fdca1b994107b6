// Stand-in for the host measurement application's system variable database: a plain in-memory
// replacement that lets the plug-in run.
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.CANalyzer;
using Vector.CANoe.SystemVariables;

namespace HostStandIn
{
    /// <summary>A defined system variable.</summary>
    public class StandInSystemVariable : ISystemVariable
    {
        public StandInSystemVariable(SVDefinitionParameter definition)
        {
            Definition = definition;
        }

        public SVDefinitionParameter Definition { get; }

        /// <summary>The last part of the path.</summary>
        public string Name => Definition.FullPath.Substring(Definition.FullPath.LastIndexOf("::", StringComparison.Ordinal) + 2);
    }

    /// <summary>A namespace of the variable tree.</summary>
    public class StandInNamespace : INamespace
    {
        public StandInNamespace(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public List<StandInNamespace> Children { get; } = new List<StandInNamespace>();
        public List<StandInSystemVariable> VariableList { get; } = new List<StandInSystemVariable>();
        public IEnumerable<INamespace> Subnamespaces => Children;
        public IEnumerable<ISystemVariable> Variables => VariableList;

        /// <summary>The child namespace of that name, created when missing.</summary>
        public StandInNamespace GetChild(string name)
        {
            StandInNamespace child = Children.FirstOrDefault(c => c.Name == name);
            if (child == null)
            {
                child = new StandInNamespace(name);
                Children.Add(child);
            }
            return child;
        }
    }

    /// <summary>
    /// The system variables, keyed by full path ("a::b::name"). The namespace tree is built from
    /// the variables on each request, so empty namespaces do not appear.
    /// </summary>
    public class SystemVariableStore : ISystemVariableManagerWritable, ISystemVariablesManager, ISystemVariables
    {
        private readonly SortedDictionary<string, StandInSystemVariable> moVariables = new SortedDictionary<string, StandInSystemVariable>(StringComparer.Ordinal);

        /// <summary>The full paths of the defined variables, sorted.</summary>
        public IEnumerable<string> Paths => moVariables.Keys;

        #region ISystemVariableManagerWritable

        /// <summary>Defines a variable; false when it exists.</summary>
        public bool DefineVariable(SVDefinitionParameter parameter)
        {
            if (moVariables.ContainsKey(parameter.FullPath))
            {
                return false;
            }
            moVariables.Add(parameter.FullPath, new StandInSystemVariable(parameter));
            return true;
        }

        public bool UndefineVariable(string path, ulong handle)
        {
            return moVariables.Remove(path);
        }

        /// <summary>Removes every variable under the namespace.</summary>
        public bool UndefineNamespace(string path, ulong handle)
        {
            List<string> paths = moVariables.Keys.Where(p => p.StartsWith(path + "::", StringComparison.Ordinal)).ToList();
            paths.ForEach(p => moVariables.Remove(p));
            return paths.Count > 0;
        }

        /// <summary>The variable, or null when it is not defined.</summary>
        public ISystemVariable GetSystemVariable(string path)
        {
            StandInSystemVariable variable;
            return moVariables.TryGetValue(path, out variable) ? variable : null;
        }

        #endregion

        #region ISystemVariablesManager, ISystemVariables

        public ISystemVariables GetSystemVariables()
        {
            return this;
        }

        /// <summary>The namespace tree (root without name), split on "::".</summary>
        public INamespace RootNamespace
        {
            get
            {
                StandInNamespace root = new StandInNamespace("");
                foreach (StandInSystemVariable variable in moVariables.Values)
                {
                    string[] parts = variable.Definition.FullPath.Split(new[] { "::" }, StringSplitOptions.None);
                    StandInNamespace ns = root;
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        ns = ns.GetChild(parts[i]);
                    }
                    ns.VariableList.Add(variable);
                }
                return root;
            }
        }

        #endregion
    }
}
