using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Text.RegularExpressions;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// ScriptWorkLoadingArea object that has identifier (label)
    /// </summary>
    public abstract class IdentifiableScriptObject
        : MarshalByRefObject, IIdentifiableScriptObject, System.IComparable
    {
        private string label;

        /// <summary>
        /// default constructor
        /// </summary>
        public IdentifiableScriptObject()
        {
            this.label = "";
        }

        /// <summary>
        /// constructor. initialize label 
        /// </summary>
        /// <param name="initLabel">label</param>
        public IdentifiableScriptObject(string initLabel)
        {
            AssertLabelAsSystemDefinedObject(initLabel);
            this.label = initLabel;
        }

        /// <summary>
        /// label of the object
        /// </summary>
        public virtual string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                AssertLabelAsSystemDefinedObject(value);
                this.label = value;
            }
        }

        /// <summary>
        /// check invalid character.  it is static method.
        /// label should be match for "[a-zA-Z_@][a-zA-Z_0-9@]*"
        /// </summary>
        /// <param name="label">a string to check</param>
        /// <exception cref="InvalidLabelAsSystemDefinedObjectException">exception thrown when label contains invalid character</exception>
        public static void AssertLabelAsSystemDefinedObject(string label)
        {
            // An empty label is accepted here. The user-defined check rejects it separately.
            if (label.Length == 0)
            {
                return;
            }

            // The first character must be a letter, '_' or '@'. Every later character may also be
            // a digit. For example, "@v1" passes and "1v" fails on '1'.
            if (!IsAlpha(label[0]) && label[0] != '_' && label[0] != '@')
            {
                throw new InvalidLabelAsSystemDefinedObjectException(label, label[0]);
            }
            for (int i = 1; i < label.Length; ++i)
            {
                if (!IsAlphaNumeric(label[i]) && label[i] != '_' && label[i] != '@')
                {
                    throw new InvalidLabelAsSystemDefinedObjectException(label, label[i]);
                }
            }
        }

        /// <summary>
        /// check invalid character. It throws InvalidLabelAsUserDefinedObjectException exception
        /// in addition to the check of AssertLabelAsSystemDefinedObject().  It is static method.
        /// </summary>
        /// <param name="label">name to check</param>
        /// <exception cref="InvalidLabelAsUserDefinedObjectException">exception thrown when label contains invalid character</exception>
        public static void AssertLabelAsUserDefinedObject(string label)
        {
            try
            {
                AssertLabelAsSystemDefinedObject(label);
            }
            catch (InvalidLabelAsSystemDefinedObjectException e)
            {
                throw new InvalidLabelAsUserDefinedObjectException(e.Label, e.InvalidChar);
            }
            // User labels add two rules on top of the system check: they must not be empty, and
            // they must not start with '@'. The '@' prefix is therefore left to system objects. An
            // empty label reports '\0' as the offending character.
            if (label.Length == 0 || label[0] == '@')
            {
                throw new InvalidLabelAsUserDefinedObjectException(label, label.Length != 0 ? label[0] : '\0');
            }
        }

        /// <summary>
        /// A new Regex is built on every call. The class matches only ASCII letters, so accented
        /// letters are rejected.
        /// </summary>
        private static bool IsAlpha(char c)
        {
            Regex regex = new Regex(@"[a-zA-Z]");
            Match match = regex.Match(c.ToString());
            return match.Success;
        }

        private static bool IsAlphaNumeric(char c)
        {
            Regex regex = new Regex(@"[a-zA-Z0-9]");
            Match match = regex.Match(c.ToString());
            return match.Success;
        }

        #region IComparable
        /// <summary>
        /// IComparable method
        /// </summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>result of comparing the labels</returns>
        /// <exception cref="System.ArgumentException">thrown when type of the parameter is not the same</exception>
        public int CompareTo(Object obj)
        {
            // Ordering and equality both use the label alone, with the default culture-sensitive
            // string comparison. Two objects with the same label but different values compare as
            // equal.
            if (!(obj is IdentifiableScriptObject))
            {
                throw new System.ArgumentException("not same object.");
            }
            IdentifiableScriptObject cmp = (IdentifiableScriptObject)obj;
            return label.CompareTo(cmp.label);
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>true when it is same</returns>
        public override bool Equals(Object obj)
        {
            if (obj is IdentifiableScriptObject)
            {
                return this.label.Equals(((IdentifiableScriptObject)obj).label);
            }
            return false;
        }

        /// <summary>
        /// default hash code method
        /// </summary>
        /// <returns>hash code of the label</returns>
        public override int GetHashCode()
        {
            // The hash agrees with Equals because both depend only on the label.
            return this.label.GetHashCode();
        }
        #endregion

        /// <summary>
        /// test whether type is inherited from the parameter
        /// </summary>
        /// <param name="type">type to be tested</param>
        /// <param name="from">class or interface to compare</param>
        /// <returns>true when type is inherited from from</returns>
        public static bool IsInheritedFrom(Type type, Type from)
        {
            // For a class, the type itself or any subclass matches. For an interface, the type
            // must implement it. Any other kind of Type, such as a value type, yields false.
            if (from.IsClass)
            {
                return (type == from) || (type.IsSubclassOf(from));
            }
            if (from.IsInterface)
            {
                Type[] interfaces = type.GetInterfaces();
                System.Collections.ArrayList ar = new System.Collections.ArrayList();
                ar.AddRange(interfaces);
                return ar.Contains(from);
            }
            return false;
        }

        #region IIdentifiableScriptObject メンバ

        /// <summary>
        /// IsTypedEvaluationType method
        /// </summary>
        /// <param name="evalType">evaluation method type</param>
        /// <returns>true when evalType is type or base type of variable or constant</returns>
        public abstract bool IsTypedEvaluationType(Type evalType);

        #endregion
    }
}
