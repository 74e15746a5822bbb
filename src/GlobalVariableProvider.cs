/*
 * Keeps one process-wide list of named variables that scripts can read. The static constructor
 * builds the single instance, and its private constructor creates the list. The static Add methods
 * wrap a label and a value in a Variable and pass it to AddVariable, which rejects labels that are
 * already present. RemoveVariable and Clear take entries out of the same list that Variables
 * returns.
 */
#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Singleton provider of the global variables used from scripting modules.
    /// </summary>
    public class GlobalVariableProvider
    {

        #region public constant(s)

        /// <summary>
        /// Type names for numeric, string and vector variables; nothing here reads them.
        /// </summary>
        public const string TYPENAME_NUMERIC = "Numeric";
        public const string TYPENAME_STRING = "String";
        public const string TYPENAME_VECTOR = "Vector";

        #endregion
        #region private constructor 

        private GlobalVariableProvider()
        {
            // The list is static but created here, so it exists once the static constructor has
            // built the single instance.
            variables = new List<Variable>();
        }

        #endregion
        #region private variable 
        private static readonly GlobalVariableProvider theInstance;
        /// <summary>
        /// Shared by all callers through Instance.Variables and changed by the static Add, Remove
        /// and Clear methods.
        /// </summary>
        private static IList<Variable> variables;
        #endregion

        #region static constructor
        static GlobalVariableProvider()
        {
            theInstance = new GlobalVariableProvider();
        }
        #endregion

        #region public 

        public static GlobalVariableProvider Instance
        {
            get
            {
                return theInstance;
            }
        }

        public IList<Variable> Variables
        {
            get
            {
                return variables;
            }
        }

        /// <summary>
        /// Set the values of global variables, which can be used from scripting modules.
        /// </summary>
        /// <param name="label">labels of variable. this label should be used in scripting module</param>
        /// <param name="initialValue">initial value this variable</param>
        public static void AddNumericVariable(string label, string initialValue=null)
        {
            if (label == null)
                throw new ArgumentException("The label parameter should not be null");
            double tmp=0;
            try{
                // Double.Parse uses the current culture; if it throws ArgumentNullException,
                // FormatException or OverflowException, the exception is caught and tmp stays 0,
                // so "abc" or a null value produces a numeric variable with value 0.
                tmp = Double.Parse(initialValue); 
            }catch (ArgumentNullException)
            {
            }catch (System.FormatException)
            {
            }catch (OverflowException)
            {
            }
            AddVariable(new Variable(label, new NumericType(tmp)));
        }

        /// <summary>
        /// Set the values of global variables, which can be used from scripting modules.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="initialValue"></param>
        public static void AddStringVariable(string label, string initialValue=null)
        {
            if (label == null)
                throw new ArgumentException("The label parameter should not be null");
            // A null initial value becomes the empty string.
            AddVariable(new Variable(label, new StringType(initialValue==null?string.Empty:initialValue)));
        }

        /// <summary>
        /// Set the values of global variables, which can be used from scripting modules.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="vectorValue"></param>
        public static void AddVectorVariable(string label, Double[] vectorValue=null)
        {
            if (label == null)
                throw new ArgumentException("The label parameter should not be null");
            // Without a value, the vector gets a single element, 0.0.
            if (vectorValue == null)
                vectorValue = new Double[1];
            AddVariable(new Variable(label, new VectorDataType(vectorValue)));
        }

        public static void Clear()
        {
            Instance.Variables.Clear();
        }

        public static void AddVariable(Variable variable)
        {
            if (variable == null)
                throw new ArgumentException("The argument should not be null");
            // Labels are compared with ordinal, case-sensitive string equality, so "x" and "X" can
            // both be added, but adding "x" twice throws ArgumentException.
            if (!(Instance.ExistLabel(variable.Label)))
                Instance.Variables.Add(variable);
            else
                throw new ArgumentException("The variable (" + variable.Label + ") is already defined");
        }
        #endregion
        #region private
        private bool RemoveLabeledVariable(string label)
        {
            foreach (Variable variable in variables)
            {
                if (variable.Label == label)
                {
                    // Returns right after removing the first match, so the loop never continues
                    // over a changed list.
                    return variables.Remove(variable);
                }
            }
            return false;
        }

        private bool ExistLabel(string label)
        {
            foreach (Variable variable in variables)
            {
                if (variable.Label == label)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool RemoveVariable(string label)
        {
            bool result = false;
            // Unlike the Add methods, this rejects an empty label as well as a null one.
            if (label == null || label.Length == 0)
                throw new ArgumentException("The variable name should not be null nor empty");
           
            // A label that is not present returns false rather than throwing.
            if (Instance.ExistLabel(label))
                result = Instance.RemoveLabeledVariable(label);
            return result;
        }
        #endregion
    }
}
