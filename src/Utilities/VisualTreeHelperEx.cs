using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Static helpers for walking WPF trees. Every search returns null for a null start object and
    /// uses only the visual tree, so logical-only content is not reached.
    /// </summary>
    public static class VisualTreeHelperEx
    {

        /// <summary>
        /// Builds an indented text dump of a visual or logical tree, one line per node with one tab
        /// per level of depth.
        /// </summary>
        public class DebugTree
        {

            private StringBuilder Stringer = new StringBuilder();
            private int indentDepth;

            /// <summary>
            /// Returns whatever the last walk produced. Calling it again without a new walk returns
            /// the same text.
            /// </summary>
            public string GetTree()
            {
                return Stringer.ToString();
            }

            /// <summary>
            /// Resets the indent and the buffer first, so reusing one instance never mixes output
            /// from two walks.
            /// </summary>
            public void WalkVisualTree(Visual v)
            {
                indentDepth = 0;
                Stringer.Length = 0;
                DrillVisualTree(v);
            }

            /// <summary>
            /// Depth-first walk in which a parent is printed before its children.
            /// Non-FrameworkElement nodes get no name part.
            /// </summary>
            private void DrillVisualTree(DependencyObject v)
            {
                string name = null;

                if (v is FrameworkElement)
                {
                    name = ((FrameworkElement)v).Name;
                }

                // FrameworkElement.Name is empty rather than null when unset, so named-less
                // elements still print a trailing ", ".
                print(v.GetType().ToString() + (name != null ? ", " + name : ""));

                // The increment and decrement must stay paired around the child loop, or the tabs
                // of every following sibling drift.
                indentDepth++;
                for (int i = 0 ; i < VisualTreeHelper.GetChildrenCount(v) ; i++)
                {
                    DrillVisualTree(VisualTreeHelper.GetChild(v, i));
                }
                indentDepth--;
            }

            /// <summary>
            /// Resets the indent and the buffer for the same reason as WalkVisualTree.
            /// </summary>
            public void WalkLogicalTree(object obj)
            {
                indentDepth = 0;
                Stringer.Length = 0;
                DrillLogicalTree(obj);
            }

            /// <summary>
            /// Only FrameworkElements are descended into. Any other child, such as a string content
            /// item, is printed as its type name and treated as a leaf.
            /// </summary>
            private void DrillLogicalTree(object obj)
            {
                if (obj is FrameworkElement)
                {
                    FrameworkElement fe = (FrameworkElement)obj;
                    print(fe.GetType() + ", " + fe.Name);

                    indentDepth++;
                    IEnumerable children = LogicalTreeHelper.GetChildren(fe);
                    foreach (object child in children)
                    {
                        DrillLogicalTree(child);
                    }

                    indentDepth--;
                }
                else
                {
                    // A null child would throw here, since GetType is called without a check.
                    print(obj.GetType().ToString());
                }
            }

            /// <summary>
            /// For example, at depth 2 the line "Button, Ok" is written as two tabs, the text, then
            /// a newline.
            /// </summary>
            private void print(string line)
            {
                for (int i = 0; i < indentDepth; i++)
                {
                    Stringer.Append("\t");
                }

                Stringer.AppendLine(line);
            }

            /// <summary>
            /// A helper method which helps in generating the visual/GUI controls tree
            /// for debugging.
            /// </summary>
            /// <param name="v"></param>
            /// <returns></returns>
            public static string GetVisualTree(Visual v)
            {
                var tree = new DebugTree();
                tree.WalkVisualTree(v);
                return tree.GetTree();
            }

            /// <summary>
            /// A helper method which helps in generating the logical controls tree
            /// for debugging.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public static string GetLogicalTree(object obj)
            {
                var tree = new DebugTree();
                tree.WalkLogicalTree(obj);
                return tree.GetTree();
            }
        }

        /// <summary>
        /// Gets all the childs by type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject"></param>
        /// <param name="drillThroughAllChilds">True - drill through all child objects in depth</param>
        /// <returns></returns>
        public static List<T> GetChildsByType<T>(DependencyObject dependencyObject, bool drillThroughAllChilds) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            List<T> matches = new List<T>();

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(dependencyObject); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(dependencyObject, iter);
                if (childDepObj is T)
                {
                    matches.Add(childDepObj as T);
                }

                if (drillThroughAllChilds)
                {
                    #region

                    // The recursion never returns null because the child comes from GetChild, so
                    // the Count check only skips empty lists.
                    List<T> childs = GetChildsByType<T>(childDepObj, drillThroughAllChilds);
                    if (childs != null && childs.Count > 0)
                        matches.AddRange(childs);

                    #endregion
                }
            }

            return matches;
        }

        /// <summary>
        /// Gets all the childs by type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject"></param>
        /// <returns></returns>
        public static List<T> GetChildsByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            List<T> matches = new List<T>();

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(dependencyObject); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(dependencyObject, iter);
                if (childDepObj is T)
                {
                    matches.Add(childDepObj as T);
                }

                #region

                List<T> childs = GetChildsByType<T>(childDepObj);
                if (childs != null && childs.Count > 0)
                    matches.AddRange(childs);

                #endregion
            }

            return matches;
        }

        /// <summary>
        /// Gets all the childs matching a type. It also considers self object for match.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject"></param>
        /// <param name="drillThroughAllChilds">True - whether to toggle search in depth</param>
        /// <returns></returns>
        public static List<T> GetSelfAndChildsByType<T>(DependencyObject dependencyObject, bool drillThroughAllChilds) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            List<T> matches = new List<T>();

            // loop to chek if the self object is of the required type
            if (dependencyObject is T)
            {
                matches.Add(dependencyObject as T);
            }

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(dependencyObject); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(dependencyObject, iter);

                if (drillThroughAllChilds)
                {
                    #region

                    List<T> childs = GetSelfAndChildsByType<T>(childDepObj, drillThroughAllChilds);
                    if (childs != null && childs.Count > 0)
                        matches.AddRange(childs);

                    #endregion
                }
                else if (childDepObj is T)
                {
                    matches.Add(childDepObj as T);
                }
            }

            return matches;
        }

        /// <summary>
        /// Gets child of a particular type with the specified name. It also evalualtes self node for match.
        /// Do note that this method is not heavyweight as the normal search as it checks for the type and then the name
        /// along with it.
        /// </summary>
        /// <typeparam name="T">Type of control</typeparam>
        /// <param name="dependencyObject"></param>
        /// <param name="name"></param>
        /// <param name="drillThroughAllChilds"></param>
        /// <returns></returns>
        public static T GetSelfAndChildsByTypeAndName<T>(DependencyObject dependencyObject, string name, bool drillThroughAllChilds) where T : FrameworkElement
        {
            if (dependencyObject == null)
                return null;

            // loop to chek if the self object is of the required type
            if (dependencyObject is T && dependencyObject is FrameworkElement)
            {
                FrameworkElement frameworkElement = (dependencyObject as FrameworkElement);
                if (frameworkElement.Name == name)
                {
                    return frameworkElement as T;
                }
            }

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(dependencyObject); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(dependencyObject, iter);

                if (drillThroughAllChilds)
                {
                    #region

                    T child = GetSelfAndChildsByTypeAndName<T>(childDepObj, name, drillThroughAllChilds);
                    if (child != null)
                        return child;

                    #endregion
                }
                else if (childDepObj is T && (childDepObj as T).Name == name)
                {
                    return (childDepObj as T);
                }
            }

            return null;
        }

        /// <summary>
        /// Always drills. Returns the first element of type T whose Name equals the given name,
        /// checking the start object first and then its descendants depth-first.
        /// </summary>
        public static T GetChildByTypeAndName<T>(DependencyObject startFrom, string name) where T : FrameworkElement
        {
            if (startFrom == null)
                return null;

            // loop to chek if the self object is of the required type
            if (startFrom is T)
            {
                T current = (startFrom as T);
                if (current.Name == name)
                {
                    return current;
                }
            }

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(startFrom); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(startFrom, iter);

                #region

                T child = GetChildByTypeAndName<T>(childDepObj, name);
                if (child != null)
                    return child;

                #endregion
            }

            return null;
        }

        /// <summary>
        /// Same as GetChildByTypeAndName but accepts any FrameworkElement. An empty name matches
        /// the first unnamed element found.
        /// </summary>
        public static FrameworkElement GetChildByName(DependencyObject startFrom, string name)
        {
            if (startFrom == null)
                return null;

            // loop to chek if the self object is of the required type
            if (startFrom is FrameworkElement)
            {
                FrameworkElement current = (startFrom as FrameworkElement);
                if (current.Name == name)
                {
                    return current;
                }
            }

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(startFrom); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(startFrom, iter);

                #region

                FrameworkElement child = GetChildByName(childDepObj, name);
                if (child != null)
                    return child;

                #endregion
            }

            return null;
        }

        /// <summary>
        /// Gets the first child of the specified type.
        /// </summary>
        /// <typeparam name="T">Type of control</typeparam>
        /// <param name="dependencyObject"></param>
        /// <param name="drillThroughAllChilds">True - drill through all child objects in depth</param>
        /// <returns></returns>
        public static T GetChildByType<T>(DependencyObject dependencyObject, bool drillThroughAllChilds) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(dependencyObject); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(dependencyObject, iter);
                if (childDepObj is T)
                {
                    return (childDepObj as T);
                }

                if (drillThroughAllChilds)
                {
                    T child = GetChildByType<T>(childDepObj, drillThroughAllChilds);
                    if (child != null)
                        return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the first control of the specified type. It also evaluates self node for match.
        /// </summary>
        /// <typeparam name="T">Type of control</typeparam>
        /// <param name="startFrom"></param>
        /// <returns></returns>
        public static T GetChildByType<T>(DependencyObject startFrom) where T : DependencyObject
        {
            if (startFrom == null)
                return null;

            // chek if the self object is of the required type
            if (startFrom is T)
                return (startFrom as T);

            // loop to chek if the parent contains the child that matches the type supplied
            for (int iter = 0; iter < VisualTreeHelper.GetChildrenCount(startFrom); iter++)
            {
                DependencyObject childDepObj = VisualTreeHelper.GetChild(startFrom, iter);

                T child = GetChildByType<T>(childDepObj);
                if (child != null)
                    return child;
            }

            return null;
        }

        /// <summary>
        /// Gets the parent control of the specified type.
        /// </summary>
        /// <typeparam name="T">Type of control</typeparam>
        /// <param name="dependencyObject"></param>
        /// <param name="lookupLevel">Looks upto the level specified in the parent of the child.</param>
        /// <returns></returns>
        public static T GetParentByType<T>(DependencyObject dependencyObject, int lookupLevel) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            // VisualTreeHelper.GetParent throws for non-visual objects such as ContentElements, so
            // those return null here instead.
            if (!(dependencyObject is Visual) && !(dependencyObject is System.Windows.Media.Media3D.Visual3D))
                return null;

            DependencyObject parentDepObj = VisualTreeHelper.GetParent(dependencyObject);
            if (parentDepObj == null)
                return null;

            if (parentDepObj is T)
                return (parentDepObj as T);
            else
            {
                if (lookupLevel > 0)
                {
                    // The recursive call already filters for T, so this check only passes its
                    // result through or turns a miss into null.
                    parentDepObj = GetParentByType<T>(parentDepObj, --lookupLevel);
                    if (parentDepObj is T)
                        return (parentDepObj as T);
                }
                else
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Gets the parent control of the specified type.
        /// </summary>
        /// <typeparam name="T">Type of control</typeparam>
        /// <param name="dependencyObject"></param>
        /// <returns></returns>
        public static T GetParentByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            if (!(dependencyObject is Visual) && !(dependencyObject is System.Windows.Media.Media3D.Visual3D))
                return null;

            DependencyObject parentDepObj = VisualTreeHelper.GetParent(dependencyObject);
            if (parentDepObj == null)
                return null;

            if (parentDepObj is T)
                return (parentDepObj as T);
            else
            {
                return GetParentByType<T>(parentDepObj);
            }
        }

        /// <summary>
        /// Includes the start object. Unlike GetParentByType, there is no Visual check, so passing
        /// a non-visual object that is not a T makes GetParent throw.
        /// </summary>
        public static T GetSelfAndParentByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            if (dependencyObject is T)
                return dependencyObject as T;

            DependencyObject parentDepObj = VisualTreeHelper.GetParent(dependencyObject);
            return GetSelfAndParentByType<T>(parentDepObj);
        }

        /// <summary>
        /// Recursively goes in the UP direction to the topmost and returns the control with the specified name found while traversing.
        /// </summary>
        /// <param name="startFrom"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static FrameworkElement GetParentByName(DependencyObject startFrom, string name)
        {
            if (startFrom == null)
                return null;

            if (!(startFrom is Visual) && !(startFrom is System.Windows.Media.Media3D.Visual3D))
                return null;

            DependencyObject parent = VisualTreeHelper.GetParent(startFrom);
            if (parent == null)
                return null;

            if (parent is FrameworkElement)
            {
                FrameworkElement fe = parent as FrameworkElement;
                if (fe.Name == name)
                    return fe;
            }

            return GetParentByName(parent, name);
        }
    }
}
