/*
 * Marks a property as depending on the named properties of its type, so a change to any of them
 * should also raise it. It can be applied more than once.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependsOnAttribute : Attribute
    {
        public string[] NotifyChangeFor { get; private set; }

        public DependsOnAttribute(params string[] notifyChangeFor)
        {
            NotifyChangeFor = notifyChangeFor;
        }
    }
}
