/*
 * Records, per enum value, the role ids for which that value is to be disabled, in a process-wide
 * table. AddMapping adds a role to the value's set, and the two queries ask whether a value has
 * any role at all or a given one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    public static class RolesToDisableEnumValues
    {
        private static readonly ConcurrentDictionary<Enum, HashSet<int>> EnumValueRolesToDisable = new ConcurrentDictionary<Enum, HashSet<int>>();

        public static void AddMapping(Enum val, int roleId)
        {
            // A new set is allocated on every call but stored only when the value has no entry
            // yet. Adding a role id already in the set changes nothing.
            EnumValueRolesToDisable.GetOrAdd(val, new HashSet<int>())
                .Add(roleId);
        }

        public static bool HasMappingForAnyRole(Enum val)
        {
            HashSet<int> roles;
            // A value counts as mapped as soon as AddMapping has been called for it once; nothing
            // here removes entries.
            return EnumValueRolesToDisable.TryGetValue(val, out roles);
        }

        public static bool HasMappingForRole(Enum val, int roleId)
        {
            HashSet<int> roles;
            return EnumValueRolesToDisable.TryGetValue(val, out roles) && roles.Contains(roleId);
        }
    }
}
