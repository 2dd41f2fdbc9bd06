/*
 * Builds, per view model type, a map from each property name to the names of properties whose
 * change notification should follow it. DependsOn on a property means it depends on the named
 * ones; NotifyChangeFor means the named ones depend on it. A name not declared on the type throws.
 * GetDependantsLookup prepares a lazily built map for a base type and for each subclass found in
 * the given assemblies, and LoadDependantAssemblies loads the files listed in the shared
 * DependantAssemblies set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using VALNEVIK.Huxley.Utilities.Attributes;

namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    public class Dependants
    {
        /// <summary>
        /// File names resolved against the executing assembly's directory by
        /// LoadDependantAssemblies; being public and static, the set is shared by every caller.
        /// </summary>
        public static readonly HashSet<string> DependantAssemblies = new HashSet<string>();

        /// <summary>
        /// Created without a default callback, so a missing key reads as null; GetDependants and
        /// GetOrCreateList both rely on that.
        /// </summary>
        readonly StateBag<string, List<string>> _dependantPropertiesPerDependee = new StateBag<string, List<string>>(); 

        /// <summary>
        /// Adds a set of dependencies. When the dependee is changed on the model, the dependant property should be raised as well
        /// </summary>
        /// <param name="dependee"></param>
        /// <param name="dependant"></param>
        public void AddDependants(string dependee, params string[] dependant)
        {
            // Duplicates are kept, so adding "B" twice under "A" lists it twice.
            GetOrCreateList(dependee).AddRange(dependant);
        }
        /// <summary>
        /// Fetch the list of dependants for a given dependee
        /// </summary>
        /// <param name="dependee"></param>
        /// <returns></returns>
        public IEnumerable<string> GetDependants(string dependee)
        {
            // Provide a read only wrapper around the list to protect its integrity
            return (_dependantPropertiesPerDependee[dependee] ?? new List<string>()).AsReadOnly();
        }

        /// <summary>
        /// Returns the stored list itself, so AddRange on it updates the bag directly.
        /// </summary>
        List<string> GetOrCreateList(string dependee)
        {
            var list = _dependantPropertiesPerDependee[dependee];
            if(list == null)
            {
                list = new List<string>();
                _dependantPropertiesPerDependee[dependee] = list; // adds it to the container
            }
            return list;
        }

        public static Dependants GetDependantsForDependees<TViewModel>()
        {
            return GetDependantsForDependees(typeof (TViewModel));
        }

        public static Dependants GetDependantsForDependees(Type type)
        {
            var dependants = new Dependants();

            var properties = type.GetProperties().ToList(); // Get a list so we don't enumerate the backing array
            // A deferred query over the public property names, run again for each Contains check
            // below.
            var allProperties = properties.Select(p => p.Name);
            foreach (var p in properties)
            {
                // Add the dependants onto the object itself
                foreach (var dependee in p.GetAttributes<DependsOnAttribute>(true).SelectMany(att => att.NotifyChangeFor))
                {
                    // For example, [DependsOn("FirstName")] on FullName records FirstName ->
                    // FullName, so a change to FirstName should also raise FullName.
                    if (!allProperties.Contains(dependee))
                    {
                        throw new ArgumentOutOfRangeException(
                            $"The property {p.Name} defined in {type.FullName} depends on a Property ({dependee}) not defined in the type. Please verify the property is declared and marked as virtual");
                    }

                    // I depend on the declared dependee
                    dependants.AddDependants(dependee, p.Name);
                }

                // [NotifyChangeFor("FullName")] on FirstName records the same FirstName ->
                // FullName pair from the other side.
                foreach (var dependant in
                    p.GetAttributes<NotifyChangeForAttribute>(true).SelectMany(att => att.NotifyChangeFor))
                {
                    if (!allProperties.Contains(dependant))
                    {
                        throw new ArgumentOutOfRangeException(
                            $"The property {p.Name} defined in {type.FullName} declared a dependant ({dependant}) that is not defined in the type. Please verify the property is declared and marked as virtual");
                    }

                    // the declared dependant depends on me
                    dependants.AddDependants(p.Name, dependant);
                }
            }

            return dependants;
        }

        public static IDictionary<Type, Lazy<Dependants>> GetDependantsLookup(Type forSubclassesOf, List<Assembly> assembliesToSearch)
        {
            // Includes forSubclassesOf itself as well as its subclasses; the query runs when the
            // loop below enumerates it.
            var types = assembliesToSearch
                .SelectMany(a => a.GetTypes().Where(type => type == forSubclassesOf || type.IsSubclassOf(forSubclassesOf)));
            var dict = new Dictionary<Type, Lazy<Dependants>>();
            foreach (var type in types)
            {
                var localType = type;
                // ExecutionAndPublication builds each map once even under concurrent first reads,
                // and every reader gets the same instance.
                var lazyInit = new Lazy<Dependants>(() => GetDependantsForDependees(localType), LazyThreadSafetyMode.ExecutionAndPublication);
                // Add throws if the same type is met twice, for instance when one assembly appears
                // twice in the list.
                dict.Add(type, lazyInit);
            }

            return dict;
        }

        public static IEnumerable<Assembly> LoadDependantAssemblies()
        {
            var list = new List<Assembly>();
            var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            foreach(var depAssembly in DependantAssemblies)
            {
                // Each file name is joined to the directory of the executing assembly before
                // loading.
                list.Add(Assembly.LoadFrom(Path.Combine(assemblyLocation, depAssembly)));
            }

            return list;
        }

    }
}
