/*
 * Searches the WPF logical tree for children or ancestors of a requested type, or for an ancestor
 * with a given name. Child searches go depth-first: each child is tested before its own children.
 * Results therefore come back in that walk order, and the "first" match is the earliest in the
 * walk, not the shallowest. Ancestor searches climb one LogicalTreeHelper.GetParent step at a time
 * and give null once the root is passed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VALNEVIK.Huxley.UI.Utilities
{
	public static class LogicalTreeHelperEx
	{
		public static List<T> GetChildrenByType<T>(DependencyObject dependencyObject, bool drillThroughAllChilds)
			where T : DependencyObject
		{
			var retVal = new List<T>();
			var childrens = LogicalTreeHelper.GetChildren(dependencyObject);

			if (childrens != null)
			{
				foreach (var child in childrens)
				{
					if (child is T)
						retVal.Add(child as T);

					if (drillThroughAllChilds)
					{
						// Logical children can be plain objects such as strings, so only
						// DependencyObject children are descended into.
						var dependencyChild = child as DependencyObject;

						if (dependencyChild != null)
						{
							var dependencyChilds = GetChildrenByType<T>(dependencyChild, true);

							if (dependencyChilds != null && dependencyChilds.Count > 0)
								retVal.AddRange(dependencyChilds);
						}
					}
				}
			}

			return retVal;
		}

		public static List<T> GetChildrenByType<T>(DependencyObject dependencyObject) where T : DependencyObject
		{
			return GetChildrenByType<T>(dependencyObject, true);
		}

		public static T GetFirstChildrenByType<T>(DependencyObject dependencyObject, bool drillThroughAllChilds) where T : DependencyObject
		{
			var children = LogicalTreeHelper.GetChildren(dependencyObject);

			if (children != null)
			{
				foreach (var child in children)
				{
					if (child is T)
						return (child as T);

					if (drillThroughAllChilds)
					{
						var dependencyChild = child as DependencyObject;

						if (dependencyChild != null)
						{
							// A null from this subtree means it had no match, so the loop moves on
							// to the next sibling.
							var dependencyChildren = GetFirstChildrenByType<T>(dependencyChild, drillThroughAllChilds);

							if (dependencyChildren != null)
								return dependencyChildren;
						}
					}
				}
			}

			return default(T);
		}

		public static T GetFirstChildrenByType<T>(DependencyObject dependencyObject) where T : DependencyObject
		{
			return GetFirstChildrenByType<T>(dependencyObject, true);
		}

		public static T GetParentByType<T>(DependencyObject dependencyObject, int lookupLevel) where T : DependencyObject
		{
			if (dependencyObject == null)
				return default(T);

			var parent = LogicalTreeHelper.GetParent(dependencyObject);

			if (parent == null)
				return default(T);

			if (parent is T)
				return parent as T;

			// lookupLevel counts extra steps above the direct parent. With 0 only the parent is
			// checked. With 2 the parent, grandparent and great-grandparent are checked. A
			// negative value behaves like 0.
			if (lookupLevel > 0)
			{
				parent = GetParentByType<T>(parent, --lookupLevel);

				if (parent is T)
					return parent as T;
			}

			return default(T);
		}

		public static T GetParentByType<T>(DependencyObject dependencyObject) where T : DependencyObject
		{
			if (dependencyObject == null)
				return default(T);

			var parent = LogicalTreeHelper.GetParent(dependencyObject);

			if (parent == null)
				return default(T);

			if (parent is T)
				return parent as T;

			// No depth limit applies: this keeps climbing until a match or the root.
			return GetParentByType<T>(parent);
		}

		public static FrameworkElement GetParentByName(DependencyObject startFrom, string name)
		{
			if (startFrom == null)
				return null;

			var parent = LogicalTreeHelper.GetParent(startFrom);

			if (parent == null)
				return null;

			if (parent is FrameworkElement)
			{
				var paretFE = parent as FrameworkElement;
				// The name comparison is ordinal and case-sensitive. Parents that are not
				// FrameworkElement are still climbed through.
				if (paretFE.Name == name)
					return paretFE;
			}

			return GetParentByName(parent, name);
		}
	}
}
