/*
 * Records assemblies a project conversion could not resolve, each under an assembly name or a
 * project assembly name. add_if_new keeps the list free of repeats across both names, while
 * write_to_console and get_values read an entry back.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonLogic.ConvertProject
{
    internal sealed partial class UnresolvedAssembly
    {
        private readonly string assemblyName;
        private readonly string projectAssemblyName;
        private readonly bool ignoreAll;

        private UnresolvedAssembly(string assemblyName, string projectAssemblyName, bool ignoreAll)
        {
            this.assemblyName = assemblyName;
            this.projectAssemblyName = projectAssemblyName;
            this.ignoreAll = ignoreAll;
        }

        public void write_to_console()
        {
            // The assembly name wins when both are set; with both empty nothing is written.
            if (assemblyName.Length > 0)
            {
                Console.WriteLine("The " + assemblyName + " assembly could not be resolved.");
                return;
            }
            if (projectAssemblyName.Length > 0)
                Console.WriteLine("The " + projectAssemblyName + " project assembly could not be resolved.");
        }

        public void get_values(out string assemblyName, out string projectAssemblyName, out bool ignoreAll)
        {
            assemblyName = this.assemblyName;
            projectAssemblyName = this.projectAssemblyName;
            ignoreAll = this.ignoreAll;
        }

        public static void add_if_new(List<UnresolvedAssembly> unresolvedAssemblies, string assemblyName, string projectAssemblyName, bool ignoreAll)
        {
            // An entry matches when its non-empty name equals either incoming name, so ("A","")
            // after ("","A") is dropped; entries with both names empty never match.
            foreach (UnresolvedAssembly existing in unresolvedAssemblies)
            {
                if (existing.assemblyName.Length > 0)
                {
                    if (existing.assemblyName == assemblyName || existing.assemblyName == projectAssemblyName)
                        return;
                }
                else if (existing.projectAssemblyName.Length > 0)
                {
                    if (existing.projectAssemblyName == projectAssemblyName || existing.projectAssemblyName == assemblyName)
                        return;
                }
            }
            // ignoreAll is stored as given and takes no part in the repeat check.
            unresolvedAssemblies.Add(new UnresolvedAssembly(assemblyName, projectAssemblyName, ignoreAll));
        }
    }
}
