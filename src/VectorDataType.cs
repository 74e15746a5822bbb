/*
 * Holds a script vector value as a table of qualified doubles, each a value plus a validity flag,
 * laid out as Count rows of Dimension elements, and implements the script's element-wise
 * arithmetic, logic, comparison, reduction and math functions on it. Binary operations first
 * broadcast: a side flagged dimensionShrunk or countShrunk is widened by expandDimension or
 * expandCount to the other side's size, and positions still missing on one side become NaN marked
 * invalid. Each operation builds its result in a fresh collection and wraps it through a
 * constructor that enforces the MaxVectorSize element cap. Script-facing indexes are 1-based and
 * are shifted down by one before use.
 */
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using System;
using System.Xml.Serialization;

namespace Agilent.BELDEREX.Scripting
{
    public class VectorDataType : ScriptDataType, IVectorDataType, IScriptDataType, IAdditionable, ISubstractionable, IMultiplicationable, IDivisionable, IPowerable, ILogicalNot, ILogicalAnd, ILogicalOr, ILogicalXor, IAlternativeComparable
    {
        #region member variables
        /// <summary>
        /// The table itself: vectorData[x][y] is element y of row x, with x below Count and y below
        /// Dimension. Every method here indexes it row first, then element.
        /// </summary>
        QualifiedDoubleVectorCollection vectorData;
        /// <summary>
        /// Set only when Dimension is 1. It marks a one-element row that stands for the same value
        /// at every element position, so binary operations widen it with expandDimension instead of
        /// padding the other positions with NaN.
        /// </summary>
        bool dimensionShrunk;
        /// <summary>
        /// Set only when Count is 1. It marks a single row that stands for every row, widened by
        /// expandCount to the other operand's Count.
        /// </summary>
        bool countShrunk;
        /// <summary>
        /// Scratch jagged array used only by the double[] constructor to build its single row.
        /// </summary>
        QualifiedDouble[][] tableData;
        #endregion
        #region initializer
        /// <summary>
        /// An empty table of Dimension 1; XmlSerializer builds a vector variable with it.
        /// </summary>
        public VectorDataType()
            : this(new QualifiedDoubleVectorCollection(1))
        {
        }
        /// <summary>
        /// Wraps a plain array as one row: Count becomes 1 and Dimension the array length, so {1.5,
        /// 2.0} gives one row of 2 elements. Both shrunk flags keep their default false.
        /// </summary>
        public VectorDataType(double[] vectorTable)
        {
            //Initialize variables
            tableData = new QualifiedDouble[1][];
            tableData[0] = new QualifiedDouble[vectorTable.Length];
            for (int i = 0; i < vectorTable.Length; i++)
            {
                tableData[0][i] = new QualifiedDouble(vectorTable[i]);
            }
            vectorData = new QualifiedDoubleVectorCollection(tableData);
        }
        /// <summary>
        /// Main constructor, used by every operation to wrap its result. The element cap is checked
        /// first, then a Dimension of zero or less throws ArgumentException. The collection is
        /// assigned, not cloned, and both flags start false; operations set them on the new
        /// instance afterwards.
        /// </summary>
        public VectorDataType(QualifiedDoubleVectorCollection initVectorData)
        {
            AssertVectorSize(initVectorData.Dimension, initVectorData.Count);
            if (initVectorData.Dimension <= 0)
            {
                throw new ArgumentException("dismension must be larger than 1");
            }
            this.vectorData = initVectorData;
            this.dimensionShrunk = false;
            this.countShrunk = false;
        }
        /// <summary>
        /// Chains to the main constructor, then checks the flags against the sizes: dimensionShrunk
        /// needs Dimension 1 and countShrunk needs Count 1, so one row of 3 elements with
        /// dimensionShrunk true throws ArgumentException. expandDimension and expandCount build
        /// their results through here.
        /// </summary>
        public VectorDataType(QualifiedDoubleVectorCollection initVectorData, bool initDimensionShrunk, bool initCountShrunk)
            : this(initVectorData)
        {
            AssertVectorSize(initVectorData.Dimension, initVectorData.Count);
            dimensionShrunk = initDimensionShrunk;
            countShrunk = initCountShrunk;
            if (dimensionShrunk && vectorData.Dimension != 1)
            {
                throw new ArgumentException("DimensionShrunk flag can be set only when Dimension is 1");
            }
            if (countShrunk && vectorData.Count != 1)
            {
                throw new ArgumentException("CountShrunk flag can be set only when Count is 1");
            }
        }
        /// <summary>
        /// Copy constructor: the table comes from the collection's own Clone instead of being
        /// assigned, and both flags are copied. Clone() routes here.
        /// </summary>
        public VectorDataType(VectorDataType source)
        {
            this.vectorData = (QualifiedDoubleVectorCollection)source.vectorData.Clone();
            this.dimensionShrunk = source.dimensionShrunk;
            this.countShrunk = source.countShrunk;
        }
        #endregion
        #region properties
        /// <summary>
        /// The getter returns the stored table itself; Integ and the At overload cast it back to
        /// read elements.
        /// </summary>
        [XmlIgnore]
        public override object Obj
        {
            get
            {
                return vectorData;
            }
            // The setter checks the incoming table against the element cap before storing it. It
            // reads the sizes through an as-cast, so a value that is not a
            // QualifiedDoubleVectorCollection, or null, gives null there and throws
            // NullReferenceException before the direct cast is reached. The shrunk flags are left
            // as they are.
            set
            {
                AssertVectorSize((value as QualifiedDoubleVectorCollection).Dimension, (value as QualifiedDoubleVectorCollection).Count);
                vectorData = (QualifiedDoubleVectorCollection)value;
            }
        }
        /// <summary>
        /// Interface indexer with the axes swapped relative to storage: index1 is the element
        /// position, below Dimension, and index2 the row, below Count, so this[2, 0] reads
        /// vectorData[0][2]. Both indexes are 0-based here, unlike the script functions.
        /// </summary>
        [XmlIgnore]
        IQualifiedDouble IVectorDataType.this[int index1, int index2]
        {
            get
            {
                return vectorData[index2][index1];
            }
            set
            {
                // Writes into the live table. The value must be a QualifiedDoubleBase; any other
                // IQualifiedDouble implementation fails the cast with InvalidCastException.
                vectorData[index2][index1] = (QualifiedDoubleBase)value;
            }
        }
        /// <summary>
        /// Elements per row; a dimension-shrunk vector reports 1.
        /// </summary>
        public int Dimension
        {
            get
            {
                return vectorData.Dimension;
            }
        }
        public bool DimensionShrunk
        {
            get
            {
                return dimensionShrunk;
            }
        }
        public int Count
        {
            get
            {
                return vectorData.Count;
            }
        }
        public bool CountShrunk
        {
            get
            {
                return countShrunk;
            }
        }
        #endregion
        #region assertion utility
        /// <summary>
        /// Rejects sizes whose element total dimension × count exceeds MaxVectorSize: Dimension 2
        /// with Count 500,001 gives 1,000,002 and throws VectorSizeOutOfRangeException, while a
        /// product of exactly 1,000,001 passes. It is called before any table is wrapped, replaced
        /// or widened.
        /// </summary>
        public static void AssertVectorSize(int dimension, int count)
        {
            if (dimension * count > MaxVectorSize)
            {
                throw new VectorSizeOutOfRangeException(MaxVectorSize);
            }
        }
        /// <summary>
        /// The cap limits the element total of the table, not either axis on its own.
        /// </summary>
        public static int MaxVectorSize
        {
            get
            {
                // Backward compatibility
                // If BELDEREX save old scp file as new format, ScriptingDataModel store the 1,000,001 length vector.
                // So setting the value to 1,000,001.
                return 1000001;
            }
        }
        #endregion
        #region private
        /// <summary>
        /// True when the element at row x, position y is both flagged valid and not NaN; the
        /// arguments follow the row-first order of vectorData[x][y]. CompareByElement and Cond use
        /// it to decide which positions take part.
        /// </summary>
        protected bool isValid(int x, int y)
        {
            IQualifiedDouble valueEach = vectorData[x][y];
            return valueEach.Validity.Valid && !double.IsNaN(valueEach.Value);
        }
        #endregion

        #region Interface implementations
        #region Cloneable
        /// <summary>
        /// Goes through the copy constructor, so the clone carries the same flags and a cloned
        /// table. expandDimension and expandCount return such a clone when their flag is not set.
        /// </summary>
        public override object Clone()
        {
            return new VectorDataType(this);
        }
        #endregion

        #region IAdditionable
        /// <summary>
        /// Element-wise sum with broadcasting; an operand that is not a VectorDataType throws
        /// ArgumentException. Example: a table of 2 rows × 3 elements plus a dimension-shrunk table
        /// with rows [10] and [20] adds 10 to every element of row 0 and 20 to every element of row
        /// 1.
        /// </summary>
        public IAdditionable Add(IAdditionable operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            // Widening works on copies: t1 starts as this but is replaced by a new instance, so
            // the receiver is not written to. When both sides are shrunk on an axis nothing is
            // widened, since both already have size 1 there.
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            // Without a shrunk flag, unequal sizes are not an error: Dimension 3 against Dimension
            // 2 gives Dimension 3, with the third element of every row NaN marked invalid by the
            // bounds test below. The same holds for unequal Counts.
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            // One row buffer serves every row; it is cleared right after being added so the next
            // row starts empty. The other builders in this type follow the same pattern.
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension)
                    {
                        // The element's own Add combines the pair, so how validity is merged is
                        // decided there and not here.
                        aq.Add(t1.vectorData[x][y].Add(t2.vectorData[x][y]));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            // Wrapping through the main constructor checks the element cap again. The result stays
            // shrunk on an axis only if both operands were shrunk there; a widened copy has
            // already had its flag cleared. Two shrunk operands both have size 1 on that axis, so
            // the flag rule of the three-argument constructor still holds.
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        #endregion

        #region IScriptDataType
        /// <summary>
        /// Element-wise difference, this minus operand, with the same type check, broadcasting, NaN
        /// padding and result flags as Add; only the element operation differs.
        /// </summary>
        public ISubstractionable Sub(ISubstractionable operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension)
                    {
                        // t1 is the receiver, so [5] - [2] gives [3], not [-3].
                        aq.Add(t1.vectorData[x][y].Sub(t2.vectorData[x][y]));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Element-wise product with Add's alignment rules; it is neither a dot nor a matrix
        /// product, so rows [1, 2] and [3, 4] give [3, 8].
        /// </summary>
        public IMultiplicationable Mul(IMultiplicationable operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension)
                    {
                        aq.Add(t1.vectorData[x][y].Mul(t2.vectorData[x][y]));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Element-wise quotient, this divided by operand, with Add's alignment rules.
        /// </summary>
        public IDivisionable Div(IDivisionable operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension)
                    {
                        // Division by zero and the validity of the quotient are left to the
                        // element's own Div.
                        aq.Add(t1.vectorData[x][y].Div(t2.vectorData[x][y]));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Element-wise power, this raised to operand, with Add's alignment rules. It is computed
        /// here with Math.Pow on the raw values instead of an element method.
        /// </summary>
        public IPowerable Pow(IPowerable operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            double valueX;
            double valueY;
            QualifiedDouble bq;
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension)
                    {
                        valueX = t1.vectorData[x][y].Value;
                        valueY = t2.vectorData[x][y].Value;
                        // A negative base with a non-integer exponent uses the base's magnitude,
                        // so (-4)^0.5 gives 2 rather than the NaN Math.Pow returns; an integer
                        // exponent keeps the sign, so (-2)^3 gives -8. A Ceiling that differs from
                        // the Floor is the non-integer test.
                        if ((valueX < 0) && (Math.Ceiling(valueY) != Math.Floor(valueY)))
                        {
                            valueX = Math.Abs(valueX);
                        }
                        // The power is valid only when both input elements are flagged valid.
                        bq = new DataModels.FullScaleQualifiedDouble(Math.Pow(valueX, valueY), new ValidityQualifier(t1.vectorData[x][y].Validity.Valid && t2.vectorData[x][y].Validity.Valid));
                        aq.Add(bq);
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        #endregion

        #region ILogicalComparable
        /// <summary>
        /// Reads an element as a boolean: any value other than 0 is true. NaN is not equal to 0 and
        /// would read as true, so every caller screens out NaN before calling.
        /// </summary>
        protected bool logicalVaule(int x, int y)
        {
            return !(vectorData[x][y].Value == 0);
        }
        /// <summary>
        /// Logical not per element: 0 becomes 1 and any other number becomes 0, keeping the
        /// element's validity, so [0, 3, NaN] gives [1, 0, NaN]. Size and both flags are kept,
        /// since the operation is unary.
        /// </summary>
        public ILogicalNot Not()
        {
            int x, y;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    // NaN is screened here because logicalVaule would otherwise read it as true.
                    if (!double.IsNaN(vectorData[x][y].Value))
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create((logicalVaule(x, y)) ? 0 : 1, vectorData[x][y].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Logical and with Add's broadcasting. A position yields 1 or 0 only when both sides have
        /// it and neither value is NaN, and its validity is the AND of both flags, so an invalid
        /// but numeric element still yields 0 or 1, marked invalid. [2, 0, NaN] and [5, 5, 5] give
        /// [1, 0, NaN].
        /// </summary>
        public ILogicalAnd And(ILogicalAnd operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            bool valueBool;
            bool valueValidity;
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension && !double.IsNaN(t1.vectorData[x][y].Value) && !double.IsNaN(t2.vectorData[x][y].Value))
                    {
                        // The logical reads go through t1 and t2, the possibly widened copies, so
                        // the bounds checked just above apply to them.
                        valueBool = t1.logicalVaule(x, y) & t2.logicalVaule(x, y);
                        valueValidity = t1.vectorData[x][y].Validity.Valid && t2.vectorData[x][y].Validity.Valid;
                        aq.Add(new DataModels.FullScaleQualifiedDouble((valueBool) ? 1 : 0, new ValidityQualifier(valueValidity)));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Logical or with the same rules as And: [0, 0, 3] or [0, 4, 0] gives [0, 1, 1].
        /// </summary>
        public ILogicalOr Or(ILogicalOr operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            bool valueBool;
            bool valueValidity;
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension && !double.IsNaN(t1.vectorData[x][y].Value) && !double.IsNaN(t2.vectorData[x][y].Value))
                    {
                        valueBool = t1.logicalVaule(x, y) | t2.logicalVaule(x, y);
                        valueValidity = t1.vectorData[x][y].Validity.Valid && t2.vectorData[x][y].Validity.Valid;
                        aq.Add(new DataModels.FullScaleQualifiedDouble((valueBool) ? 1 : 0, new ValidityQualifier(valueValidity)));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Exclusive or with the same rules as And. A position is 1 when exactly one side is
        /// non-zero, so [2, 0] xor [3, 3] gives [0, 1].
        /// </summary>
        public ILogicalXor Xor(ILogicalXor operand)
        {
            if (!(operand is VectorDataType))
            {
                throw new ArgumentException("not same object.");
            }
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = (VectorDataType)operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();

            bool valueBool;
            bool valueValidity;
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension && !double.IsNaN(t1.vectorData[x][y].Value) && !double.IsNaN(t2.vectorData[x][y].Value))
                    {
                        valueBool = t1.logicalVaule(x, y) ^ t2.logicalVaule(x, y);
                        valueValidity = t1.vectorData[x][y].Validity.Valid && t2.vectorData[x][y].Validity.Valid;
                        aq.Add(new DataModels.FullScaleQualifiedDouble((valueBool) ? 1 : 0, new ValidityQualifier(valueValidity)));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Three-way comparison per element with Add's broadcasting: each position holds
        /// double.CompareTo of this against operand, so 2 vs 5 gives -1, 5 vs 5 gives 0 and 7 vs 5
        /// gives 1, all marked valid. No type check is needed because the parameter is already a
        /// VectorDataType.
        /// </summary>
        public VectorDataType CompareByElement(VectorDataType operand)
        {
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            int calc_value;
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    // A position missing on either side, or invalid or NaN on either side
                    // according to isValid, gives NaN marked invalid.
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension && t1.isValid(x, y) && t2.isValid(x, y))
                    {
                        calc_value = t1.vectorData[x][y].Value.CompareTo(t2.vectorData[x][y].Value);
                        aq.Add(new DataModels.FullScaleQualifiedDouble(calc_value, new ValidValidityQualifier()));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new InvalidValidityQualifier()));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Equality test in the shape of IComparable: it returns 0 when both tables have the same
        /// Count and Dimension and every element pair matches, otherwise 1. It never returns a
        /// negative value, so it cannot order vectors.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is VectorDataType))
            {
                throw new ArgumentException("Not same object");
            }
            int x, y;
            QualifiedDoubleVectorCollection t1 = this.vectorData;
            QualifiedDoubleVectorCollection t2 = ((VectorDataType)obj).vectorData;
            // Shrunk flags are ignored and nothing is broadcast, so [5] and [5, 5, 5] compare as
            // different.
            if (t1.Count == t2.Count && t1.Dimension == t2.Dimension)
            {
                for (x = 0; x < t1.Count; x++)
                {
                    for (y = 0; y < t1.Dimension; y++)
                    {
                        // Both elements valid: they are compared through the element's own
                        // CompareTo.
                        if (t1[x][y].Validity.Valid && t2[x][y].Validity.Valid)
                        {
                            if (t1[x][y].CompareTo(t2[x][y]) != 0)
                            {
                                return 1;
                            }
                        }
                        else if (!t1[x][y].Validity.Valid && !t2[x][y].Validity.Valid)
                        {
                            // Two invalid elements that are both NaN count as a match and the scan
                            // moves on; if either holds a number, the pair is checked further.
                            if (!double.IsNaN(t1[x][y].Value) || !double.IsNaN(t2[x][y].Value))
                            {
                                if (!double.IsNaN(t1[x][y].Value) && !double.IsNaN(t1[x][y].Value))
                                {
                                    if (t1[x][y].CompareTo(t2[x][y]) != 0)
                                    {
                                        return 1;
                                    }
                                }
                                else
                                {
                                    return 1;
                                }
                            }
                        }
                        else
                        {
                            // One valid and one invalid element is a mismatch, whatever the
                            // values.
                            return 1;
                        }
                    }
                }
            }
            else
            {
                return 1;
            }
            return 0;
        }
        #endregion
        #endregion
        #region Vector self methods
        /// <summary>
        /// Absolute value per element by multiplying with +1 or -1 through the element's Mul, so
        /// validity follows that method. NaN fails the &gt;= 0 test and is multiplied by -1, which
        /// leaves it NaN. Size and flags are kept.
        /// </summary>
        public VectorDataType Abs()
        {
            int x, y;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Value >= 0)
                    {
                        aq.Add(vectorData[x][y].Mul(new DataModels.FullScaleQualifiedDouble(1)));
                    }
                    else
                    {
                        aq.Add(vectorData[x][y].Mul(new DataModels.FullScaleQualifiedDouble(-1)));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Reads one element position from every row using a 1-based script index that may be
        /// fractional. The result has Dimension 1 with one value per row and is flagged
        /// dimensionShrunk, so it broadcasts against full rows; countShrunk is kept.
        /// </summary>
        public VectorDataType At(NumericType operand)
        { // I don't understand why choice this type of receiver, but it looks like the vector is double type.
            // Shifts the 1-based script index to 0-based, so 1 selects element 0.
            operand = (NumericType)operand.Sub(new NumericType(1));
            int x;
            IQualifiedDouble index = (IQualifiedDouble)operand.Obj;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(1);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                // In range means 0 to Dimension-1 after the shift. A NaN index fails both
                // comparisons and falls through to the later branches.
                if (index.Value >= 0 && index.Value <= vectorData.Dimension - 1)
                {
                    NumericType indexObj = operand;
                    NumericType floorIndex = operand.Floor();
                    // Integer index: the element's value is copied, valid only when both it and
                    // the index are valid.
                    if (indexObj.CompareTo(floorIndex) == 0) // the index is an integer.
                    {
                        IQualifiedDouble firstValidValue = vectorData[x][(int)((IQualifiedDouble)floorIndex.Obj).Value];
                        aq.Add(new DataModels.FullScaleQualifiedDouble(firstValidValue.Value, new ValidityQualifier(firstValidValue.Validity.Valid && index.Validity.Valid)));
                    }
                    else
                    {
                        // Fractional index: linear interpolation between the elements at floor and
                        // floor+1, computed as v1 + (v2 - v1) × fraction. Row [10, 20, 40] with
                        // script index 2.5 shifts to 1.5, giving 20 + (40 - 20) × 0.5 = 30. For a
                        // fractional value in range, floor+1 is at most Dimension-1. Validity
                        // comes from the NumericType arithmetic.
                        NumericType decimalPart = (NumericType)indexObj.Sub(floorIndex);
                        NumericType v1 = new NumericType(vectorData[x][(int)((IQualifiedDouble)floorIndex.Obj).Value]);
                        NumericType v2 = new NumericType(vectorData[x][(int)((IQualifiedDouble)floorIndex.Obj).Value + 1]);
                        NumericType v2minusv1 = (NumericType)v2.Sub(v1);
                        NumericType v2minusv1MulDecimalPart = (NumericType)v2minusv1.Mul(decimalPart);
                        NumericType dstv = (NumericType)v2minusv1MulDecimalPart.Add(v1);
                        aq.Add((IQualifiedDouble)dstv.Obj);
                    }
                }
                else if (!double.IsNaN(index.Value) && index.Value >= 0 && dimensionShrunk)
                {
                    // Past the end of a dimension-shrunk row, its one element stands for every
                    // position, so any non-negative, non-NaN index returns it.
                    aq.Add(new DataModels.FullScaleQualifiedDouble(vectorData[x][0].Value, new ValidityQualifier(vectorData[x][0].Validity.Valid && index.Validity.Valid)));
                }
                else
                {
                    aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                }
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            // Every other case, a negative index included, gave NaN marked invalid above.
            returnValue.dimensionShrunk = true;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }

        /// <summary>
        /// Reads one scalar: var1Index picks the element position through At(NumericType),
        /// interpolation included, and var2Index picks the row, both 1-based. The row index is
        /// floored after the shift, so script 2.7 becomes 1.7 and then row 1, the second row.
        /// Beyond the last row, a count-shrunk vector returns its only row; otherwise the result is
        /// NaN marked invalid. The value is valid only when the element and var2Index are both
        /// valid.
        /// </summary>
        public NumericType At(NumericType var1Index, NumericType var2Index)
        {
            // I don't understand why choice this type of receiver, but it looks like the vector is double type.
            var2Index = (NumericType)var2Index.Sub(new NumericType(1));
            VectorDataType vectorAtVar1 = At(var1Index);
            QualifiedDoubleVectorCollection vector = (QualifiedDoubleVectorCollection)vectorAtVar1.Obj;
            IQualifiedDouble var2Value = (IQualifiedDouble)var2Index.Obj;
            double index = Math.Floor(var2Value.Value);
            // The bound is this.Count; the At result has one row per row of this, so the index is
            // valid for it as well.
            if (!double.IsNaN(index) && index >= 0 && index < vectorData.Count)
            {
                IQualifiedDouble value = vector[(int)index][0];
                ValidityQualifier validity = new ValidityQualifier(value.Validity.Valid && var2Value.Validity.Valid);
                return new NumericType(new FullScaleQualifiedDouble(value.Value, validity)); // In order to fix the # of type double.
            }
            else if (!double.IsNaN(index) && index >= 0 && countShrunk)
            {
                IQualifiedDouble value = vector[0][0];
                ValidityQualifier validity = new ValidityQualifier(value.Validity.Valid && var2Value.Validity.Valid);
                return new NumericType(new FullScaleQualifiedDouble(value.Value, validity)); // In order to fix the # of type double.
            }
            return new NumericType(new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
        }

        /// <summary>
        /// Select one vector from the data and extract simple vector
        /// </summary>
        /// <param name="operand"></param>
        /// <returns></returns>
        public VectorDataType VectorAt(NumericType operand)
        {
            // Convert.ToInt32 rounds to the nearest integer with halves going to even, so script
            // 2.4 and 2.5 both select the second row and 3.5 the fourth. A NaN value makes Convert
            // throw OverflowException.
            int arrayIndex = Convert.ToInt32(((IQualifiedDouble)operand.Obj).Value);
            arrayIndex--;
            //if index is out of range, nullvector return
            if (arrayIndex < 0 || vectorData.Count <= arrayIndex)
            {
                // Out of range, index 0 or below included, returns a table of Dimension 1 with no
                // rows added instead of throwing.
                QualifiedDoubleVectorCollection d = new QualifiedDoubleVectorCollection(1);
                return new VectorDataType(d);
            }
            else
            {
                // In range: the row's elements are cloned into a fresh one-row table, so the
                // result has Count 1 and the source's Dimension. Both flags are false even if the
                // source was shrunk.
                IQualifiedDouble[][] tmpArray = new IQualifiedDouble[1][];
                tmpArray[0] = new IQualifiedDouble[vectorData.Dimension];
                for (int i = 0; i < tmpArray[0].Length; i++)
                {
                    IQualifiedDouble val = vectorData[arrayIndex][i];
                    tmpArray[0][i] = (IQualifiedDouble)val.Clone();
                }
                QualifiedDoubleVectorCollection d = new QualifiedDoubleVectorCollection(tmpArray);
                return new VectorDataType(d);
            }
        }

        /// <summary>
        /// Trim the end of the vector having all invalid
        /// </summary>
        /// <returns></returns>
        public VectorDataType TrimEndVector()
        {
            // Finds the last element position at which any row holds a non-NaN value, scanning
            // positions from the end; only NaN counts as empty here, the validity flag does not.
            // Rows [1, NaN, NaN] and [2, 3, NaN] give endOfIndex 1, so both rows are cut to 2
            // elements.
            int i, j, k;
            int endOfIndex = -1;
            for (i = vectorData.Dimension - 1; i >= 0; i--)
            {
                for (j = 0; j < vectorData.Count; j++)
                {
                    if (!double.IsNaN(vectorData[j][i].Value))
                    {
                        endOfIndex = i;
                        break;
                    }
                }
                if (endOfIndex >= 0)
                {
                    break;
                }
            }
            // With no non-NaN value anywhere, or no rows, the result is a table of Dimension 1
            // with no rows added.
            if (endOfIndex < 0)
            {
                // return nullvector
                return new VectorDataType(new QualifiedDoubleVectorCollection(1));
            }
            // Every row is cut to the same length, endOfIndex + 1, and its kept elements are
            // cloned. The new table has both flags false.
            IQualifiedDouble[][] tmpArray = new IQualifiedDouble[vectorData.Count][];
            for (i = 0; i < tmpArray.Length; i++)
            {
                tmpArray[i] = new IQualifiedDouble[endOfIndex + 1];
            }
            for (i = 0; i < vectorData.Count; i++)
            {
                for (k = 0; k <= endOfIndex; k++)
                {
                    IQualifiedDouble val = vectorData[i][k];
                    tmpArray[i][k] = (IQualifiedDouble)val.Clone();
                }
            }
            return new VectorDataType(new QualifiedDoubleVectorCollection(tmpArray));

        }

        /// <summary>
        /// Arcsine per element for values in [-1, 1], keeping the element's validity, so 1 gives
        /// π/2. Anything outside, NaN included because it fails both comparisons, becomes NaN
        /// marked invalid.
        /// </summary>
        public VectorDataType Asin()
        {
            int x, y;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Value <= 1 && vectorData[x][y].Value >= -1)
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Asin(vectorData[x][y].Value), vectorData[x][y].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Arccosine with the same [-1, 1] gate as Asin: -1 gives π and 2 gives NaN marked invalid.
        /// </summary>
        public VectorDataType Acos()
        {
            int x, y;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Value <= 1 && vectorData[x][y].Value >= -1)
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Acos(vectorData[x][y].Value), vectorData[x][y].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Arctangent per element. Every real input is in range, so only NaN is screened and turned
        /// into NaN marked invalid.
        /// </summary>
        public VectorDataType Atan()
        {
            int x, y;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (!double.IsNaN(vectorData[x][y].Value))
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Atan(vectorData[x][y].Value), vectorData[x][y].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Two-argument arctangent with Add's broadcasting. The receiver is the first Math.Atan2
        /// argument (y) and operand the second (x), so 1 and 1 give π/4 while 1 and -1 give 3π/4.
        /// </summary>
        public VectorDataType Atan2(VectorDataType operand)
        {
            int x, y;
            VectorDataType t1 = this;
            VectorDataType t2 = operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            double calc_value;
            for (x = 0; x < mostCount; x++)
            {
                for (y = 0; y < mostDimension; y++)
                {
                    if (x < t1.vectorData.Count && y < t1.vectorData.Dimension && x < t2.vectorData.Count && y < t2.vectorData.Dimension)
                    {
                        calc_value = Math.Atan2(t1.vectorData[x][y].Value, t2.vectorData[x][y].Value);
                        // Math.Atan2 gives NaN only for a NaN input; such a result is marked
                        // invalid, otherwise validity is the AND of both inputs.
                        if (!double.IsNaN(calc_value))
                        {
                            aq.Add(DataModels.FullScaleQualifiedDouble.Create(calc_value, t1.vectorData[x][y].Validity.Valid && t2.vectorData[x][y].Validity.Valid));
                        }
                        else
                        {
                            aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                        }
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Mean of each row over its valid, non-NaN elements, dividing by how many there were
        /// rather than by Dimension: row [2, NaN, 4] with both numbers valid gives (2 + 4) / 2 = 3.
        /// The result has Dimension 1, is flagged dimensionShrunk and keeps countShrunk.
        /// </summary>
        public VectorDataType Avg()
        {
            int i, j, validCount;
            QualifiedDoubleVectorCollection returnValue = new QualifiedDoubleVectorCollection(1);
            IQualifiedDouble accumulate;
            QualifiedDoubleCollection row = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                accumulate = null;
                j = 0;
                validCount = 0;
                for (; j < vectorData.Dimension; j++)
                {
                    if (vectorData[i][j].Validity.Valid && !double.IsNaN(vectorData[i][j].Value))
                    {
                        if (accumulate == null)
                        {
                            // The first counted element is cloned to seed the sum; later ones are
                            // added through the element's Add.
                            accumulate = (IQualifiedDouble)vectorData[i][j].Clone();
                        }
                        else
                        {
                            accumulate = accumulate.Add(vectorData[i][j]);
                        }
                        validCount++;
                    }
                }
                // A row with no usable element gives NaN marked invalid instead of dividing by
                // zero.
                if (validCount > 0)
                {
                    accumulate = accumulate.Div(new FullScaleQualifiedDouble(validCount));
                }
                else
                {
                    accumulate = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                row.Add(accumulate);
                returnValue.Add(row);
                row.Clear();
            }
            VectorDataType returnVector = new VectorDataType(returnValue);
            returnVector.dimensionShrunk = true;
            returnVector.countShrunk = countShrunk;
            return returnVector;
        }
        /// <summary>
        /// Rounds each element up with Math.Ceiling, keeping its validity. There is no NaN screen,
        /// so a NaN value goes into Create as it is. Size and flags are kept.
        /// </summary>
        public VectorDataType Ceil()
        {
            int x, y;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Ceiling(vectorData[x][y].Value), vectorData[x][y].Validity.Valid));
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Element-wise choice: where this (x) compares below y the element of a is taken,
        /// otherwise the element of b. With x [1, NaN, 5], y [3, 3, 3], a [10, 11, 12] and b [20,
        /// 21, 22] the result is [10, 11, 22]; at the NaN position the choice made earlier in the
        /// same row (a) is reused. All four operands go through one broadcast step instead of
        /// pairwise alignment.
        /// </summary>
        public VectorDataType Cond(VectorDataType y, VectorDataType a, VectorDataType b)
        {
            int xCount, yCount;
            VectorDataType x = this;
            // The maxima are taken before widening; a shrunk operand has size 1 on its shrunk
            // axis, so widening cannot raise them.
            int mostDimension = Math.Max(Math.Max(x.Dimension, y.Dimension), Math.Max(a.Dimension, b.Dimension));
            int mostCount = Math.Max(Math.Max(x.Count, y.Count), Math.Max(a.Count, b.Count));
            // Dimension direction
            if (!x.dimensionShrunk || !y.dimensionShrunk || !a.dimensionShrunk || !b.dimensionShrunk)
            {
                // Shrunk operands are widened only when at least one of the four is not shrunk on
                // that axis; if all four are, they stay one element wide and the result keeps the
                // flag.
                if (x.dimensionShrunk)
                {
                    x = x.expandDimension(mostDimension);
                }
                if (y.dimensionShrunk)
                {
                    y = y.expandDimension(mostDimension);
                }
                if (a.dimensionShrunk)
                {
                    a = a.expandDimension(mostDimension);
                }
                if (b.dimensionShrunk)
                {
                    b = b.expandDimension(mostDimension);
                }
            }
            // Initial count direction
            if (!x.countShrunk || !y.countShrunk || !a.countShrunk || !b.countShrunk)
            {
                // Same rule along the rows: one operand that is not count-shrunk makes every
                // count-shrunk one widen to mostCount.
                if (x.countShrunk)
                {
                    x = x.expandCount(mostCount);
                }
                if (y.countShrunk)
                {
                    y = y.expandCount(mostCount);
                }
                if (a.countShrunk)
                {
                    a = a.expandCount(mostCount);
                }
                if (b.countShrunk)
                {
                    b = b.expandCount(mostCount);
                }
            }
            QualifiedDoubleVectorCollection returnData = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection rowData = new QualifiedDoubleCollection();
            for (xCount = 0; xCount < mostCount; xCount++)
            {
                // Remembers which of a or b the last comparable position in this row chose. It is
                // reset per row, so a row that starts with invalid x or y yields NaN until its
                // first comparable position.
                VectorDataType selected = null;
                for (yCount = 0; yCount < mostDimension; yCount++)
                {
                    if (xCount < x.vectorData.Count && yCount < x.vectorData.Dimension &&
                        xCount < y.vectorData.Count && yCount < y.vectorData.Dimension)
                    {
                        if (x.isValid(xCount, yCount) && y.isValid(xCount, yCount))
                        {
                            QualifiedDoubleVectorCollection xData = x.vectorData;
                            QualifiedDoubleVectorCollection yData = y.vectorData;
                            // The comparison goes through the element's CompareTo: a result below
                            // zero picks a, zero or above picks b.
                            if (xData[xCount][yCount].CompareTo(yData[xCount][yCount]) < 0)
                            {
                                selected = a;
                                // a and b may be shorter than x and y; a missing position gives
                                // NaN marked invalid rather than an index error.
                                if (xCount < a.Count && yCount < a.Dimension)
                                {
                                    QualifiedDoubleVectorCollection aData = a.vectorData;
                                    rowData.Add((IQualifiedDouble)aData[xCount][yCount].Clone());
                                }
                                else
                                {
                                    rowData.Add(new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                                }
                            }
                            else
                            {
                                selected = b;
                                if (xCount < b.Count && yCount < b.Dimension)
                                {
                                    QualifiedDoubleVectorCollection bData = b.vectorData;
                                    rowData.Add((IQualifiedDouble)bData[xCount][yCount].Clone());
                                }
                                else
                                {
                                    rowData.Add(new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                                }
                            }
                        }
                        else if (selected != null)
                        {
                            // x or y is invalid or NaN here, so the previous decision in this row
                            // is carried forward and this position's element is copied from the
                            // same operand.
                            if (xCount < selected.Count && yCount < selected.Dimension)
                            {
                                QualifiedDoubleVectorCollection selectedData = selected.vectorData;
                                rowData.Add((IQualifiedDouble)selectedData[xCount][yCount].Clone());
                            }
                            else
                            {
                                rowData.Add(new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                            }
                        }
                        else
                        {
                            rowData.Add(new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                        }
                    }
                    else
                    {
                        rowData.Add(new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }
                returnData.Add(rowData);
                rowData.Clear();
            }
            VectorDataType returnValue = new VectorDataType(returnData);
            // The result stays shrunk on an axis only when all four operands were shrunk on it.
            returnValue.dimensionShrunk = x.dimensionShrunk && y.dimensionShrunk && a.dimensionShrunk && b.dimensionShrunk;
            returnValue.countShrunk = x.countShrunk && y.countShrunk && a.countShrunk && b.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Cosine per element with validity copied and no NaN screen; size and flags are kept. Exp,
        /// Floor, Sin and Tan follow the same pattern with their own Math function.
        /// </summary>
        public VectorDataType Cos()
        {

            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Cos(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Numerical derivative by differences: a forward difference at the first point, a backward
        /// difference at the last, and the central difference (next - previous) / 2 in between. Row
        /// [1, 4, 9, 16] gives [3, 4, 6, 7]. A table with Dimension 1 is differenced down the rows
        /// instead, so rows [1], [4], [9] give [3], [4], [5].
        /// </summary>
        public virtual VectorDataType Delta()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            IQualifiedDouble tmp1, tmp2, tmp3, tmp4;
            for (i = 0; i < vectorData.Count; i++)
            {
                // Dimension 1: differences run across rows. A single row has no neighbour and
                // gives NaN marked invalid.
                if (vectorData.Dimension == 1)
                {
                    if (vectorData.Count > 1)
                    {
                        if (i == 0)
                        {
                            tmp1 = vectorData[1][0].Sub(vectorData[0][0]);
                            aq.Add(tmp1);
                        }
                        else if (i == (vectorData.Count - 1))
                        {
                            tmp2 = vectorData[vectorData.Count - 1][0].Sub(vectorData[vectorData.Count - 2][0]);
                            aq.Add(tmp2);
                        }
                        else
                        {
                            tmp3 = vectorData[i + 1][0].Sub(vectorData[i - 1][0]);
                            tmp3 = tmp3.Div(new DataModels.FullScaleQualifiedDouble(2.0));
                            aq.Add(tmp3);
                        }
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new InvalidValidityQualifier()));
                    }
                }
                else
                {
                    // Along the row: the first element is the forward difference of elements 1 and
                    // 0.
                    tmp1 = vectorData[i][1].Sub(vectorData[i][0]);
                    aq.Add(tmp1);
                    for (j = 1; j < vectorData.Dimension - 1; j++)
                    {
                        tmp4 = vectorData[i][j + 1].Sub(vectorData[i][j - 1]);
                        tmp4 = tmp4.Div(new DataModels.FullScaleQualifiedDouble(2.0));
                        aq.Add(tmp4);
                    }
                    // After the loop j equals Dimension - 1, so this is the backward difference of
                    // the last two elements; with Dimension 2 the loop body never runs and j stays
                    // 1.
                    tmp2 = vectorData[i][j].Sub(vectorData[i][j - 1]);
                    aq.Add(tmp2);
                }
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Successive differences along each row: element 0 becomes 0.0 and each later element its
        /// value minus the previous one, so [1, 4, 9] gives [0, 3, 5]. Differences go through the
        /// element's Sub; size and flags are kept.
        /// </summary>
        public VectorDataType DiffOneself(VectorDataType operand)
        {
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            int j;
            QualifiedDoubleCollection aq;
            int k;
            IQualifiedDouble tmp;
            for (j = 0; j < vectorData.Count; j++)
            {
                aq = new QualifiedDoubleCollection();
                for (k = 0; k < vectorData.Dimension; k++)
                {
                    if (k == 0)
                    {
                        aq.Add(new QualifiedDouble(0.0));
                    }
                    else
                    {
                        tmp = vectorData[j][k].Sub(vectorData[j][k - 1]);
                        aq.Add(tmp);
                    }
                }
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Derivative of this with respect to operand: the two are broadcast against each other,
        /// then the Delta of this is divided element-wise by the Delta of operand. With this [1, 4,
        /// 9, 16] and operand [0, 1, 2, 3], the Deltas are [3, 4, 6, 7] and [1, 1, 1, 1], so the
        /// result is [3, 4, 6, 7].
        /// </summary>
        public VectorDataType Diff(VectorDataType operand)
        {
            VectorDataType a = this;
            VectorDataType b = operand;
            // Widening has to come before Delta: Delta differences a Dimension-1 table down its
            // rows, so a shrunk operand left unwidened would be differentiated along the other
            // axis.
            if (a.dimensionShrunk && !b.dimensionShrunk)
            {
                a = a.expandDimension(b.vectorData.Dimension);
            }
            else if (!a.dimensionShrunk && b.dimensionShrunk)
            {
                b = b.expandDimension(a.vectorData.Dimension);
            }
            if (a.countShrunk && !b.countShrunk)
            {
                a = a.expandCount(b.vectorData.Count);
            }
            else if (!a.countShrunk && b.countShrunk)
            {
                b = b.expandCount(a.vectorData.Count);
            }
            return (VectorDataType)a.Delta().Div(b.Delta());
        }
        /// <summary>
        /// Dimension as a script number; Dim2Size gives Count the same way.
        /// </summary>
        public NumericType Dim1Size()
        {
            return new NumericType(Dimension);
        }
        public NumericType Dim2Size()
        {
            return new NumericType(Count);
        }
        public VectorDataType Exp()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Exp(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        public VectorDataType Floor()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Floor(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Cumulative trapezoid integral along each row, with this as the integrand and operand as
        /// the variable: each step adds (x + previous x) × (y - previous y) / 2 to the running
        /// total. this [2, 4, 6] over operand [0, 1, 3] gives [0, 3, 13], since 3 = (4 + 2) × 1 / 2
        /// and 13 = 3 + (6 + 4) × 2 / 2. Broadcasting follows Add.
        /// </summary>
        public virtual VectorDataType Integ(VectorDataType operand)
        {
            int i, j;
            VectorDataType t1 = this;
            VectorDataType t2 = operand;
            if (t1.dimensionShrunk && !t2.dimensionShrunk)
            {
                t1 = t1.expandDimension(t2.vectorData.Dimension);
            }
            else if (!t1.dimensionShrunk && t2.dimensionShrunk)
            {
                t2 = t2.expandDimension(t1.vectorData.Dimension);
            }
            if (t1.countShrunk && !t2.countShrunk)
            {
                t1 = t1.expandCount(t2.vectorData.Count);
            }
            else if (!t1.countShrunk && t2.countShrunk)
            {
                t2 = t2.expandCount(t1.vectorData.Count);
            }
            int mostDimension = Math.Max(t1.vectorData.Dimension, t2.vectorData.Dimension);
            int mostCount = Math.Max(t1.vectorData.Count, t2.vectorData.Count);
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(mostDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            IQualifiedDouble former_y, former_x, last_y;
            for (i = 0; i < mostCount; i++)
            {
                former_y = null;
                former_x = null;
                last_y = null;
                for (j = 0; j < mostDimension; j++)
                {
                    if (i < t1.vectorData.Count && j < t1.vectorData.Dimension && i < t2.vectorData.Count && j < t2.vectorData.Dimension)
                    {
                        // Obj returns the stored table, so these are the same collections as the
                        // vectorData fields of t1 and t2.
                        QualifiedDoubleVectorCollection xData = (QualifiedDoubleVectorCollection)t1.Obj;
                        QualifiedDoubleVectorCollection yData = (QualifiedDoubleVectorCollection)t2.Obj;
                        IQualifiedDouble valueX = xData[i][j];
                        IQualifiedDouble valueY = yData[i][j];
                        IQualifiedDouble integralValue = null;
                        // Only points where both values are valid and not NaN take part; the
                        // others become NaN marked invalid and are skipped, so the next good point
                        // continues from the last good one across the gap.
                        if (valueX.Validity.Valid && !double.IsNaN(valueX.Value) && valueY.Validity.Valid && !double.IsNaN(valueY.Value))
                        {
                            // The first good point of each row starts the total at 0; last_y is
                            // reset per row, so rows are integrated independently.
                            if (last_y != null)
                            {
                                integralValue = valueX.Add(former_x).Mul(valueY.Sub(former_y)).Div(new FullScaleQualifiedDouble(2.0));
                                integralValue = integralValue.Add(last_y);
                            }
                            else
                            {
                                integralValue = new FullScaleQualifiedDouble(0.0, new ValidityQualifier(true));
                            }
                            aq.Add(integralValue);
                            former_x = valueX;
                            former_y = valueY;
                            last_y = integralValue;
                        }
                        else
                        {
                            aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                        }
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = t1.dimensionShrunk && t2.dimensionShrunk;
            returnValue.countShrunk = t1.countShrunk && t2.countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Per row, the value just before the first invalid or NaN element, i.e. the end of the
        /// leading unbroken run rather than the last valid value overall: [1, 2, NaN, 4] gives 2. A
        /// row whose first element fails gives NaN marked invalid. The result has Dimension 1 and
        /// is flagged dimensionShrunk.
        /// </summary>
        public VectorDataType LastValid()
        {
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(1);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            int i;
            IQualifiedDouble temp1, temp2;
            int j;
            IQualifiedDouble b;
            for (i = 0; i < vectorData.Count; i++)
            {
                temp1 = null;
                temp2 = null;
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    temp2 = vectorData[i][j];
                    if (!temp2.Validity.Valid || double.IsNaN(temp2.Value))
                    {
                        break;
                    }
                    temp1 = temp2;
                }
                if (temp1 == null)
                {
                    b = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                else
                {
                    // The result is rebuilt from the value alone, taking the one-argument
                    // constructor's validity.
                    b = new FullScaleQualifiedDouble(temp1.Value);
                }
                aq.Add(b);
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = true;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Same scan as LastValid, returning two elements per row: the value and its 1-based
        /// position, so [1, 2, NaN, 4] gives [2, 2]. Both are NaN marked invalid when the first
        /// element fails. The result has Dimension 2 and is not dimension-shrunk.
        /// </summary>
        public VectorDataType LastValid2()
        {
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(2);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            int i;
            int lastValidIndex;
            IQualifiedDouble temp1, temp2;
            int j;
            IQualifiedDouble tmp_value, tmp_index;
            for (i = 0; i < vectorData.Count; i++)
            {
                lastValidIndex = -1;
                temp1 = null;
                temp2 = null;
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    temp2 = vectorData[i][j];
                    if (!temp2.Validity.Valid || double.IsNaN(temp2.Value))
                    {
                        break;
                    }
                    temp1 = temp2;
                    lastValidIndex = j;
                }
                if (temp1 == null)
                {
                    tmp_value = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                else
                {
                    tmp_value = new FullScaleQualifiedDouble(temp1.Value);
                }
                if (lastValidIndex < 0)
                {
                    tmp_index = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                else
                {
                    // The 0-based loop index is shifted to the script's 1-based positions.
                    tmp_index = new FullScaleQualifiedDouble(lastValidIndex + 1);
                }
                aq.Add(tmp_value);
                aq.Add(tmp_index);
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = false;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Base-10 logarithm of each element's magnitude: negatives are negated first, so -100
        /// gives 2, and 0 gives negative infinity from Math.Log10. Validity is copied; NaN fails
        /// the test and stays NaN.
        /// </summary>
        public VectorDataType Lgt()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    if (vectorData[i][j].Value >= 0)
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Log10(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Log10(-vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Natural logarithm of the magnitude, with the same sign handling as Lgt: -e gives 1.
        /// </summary>
        public VectorDataType Log()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    if (vectorData[i][j].Value >= 0)
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Log(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Log(-vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Centred moving average along each row: every element becomes the mean of the valid,
        /// non-NaN elements within r positions of it, the window clipped at the row ends. Row [1,
        /// 2, 3, 4, 5] with operand 1 gives [1.5, 2, 3, 4, 4.5]. Size and flags are kept.
        /// </summary>
        public VectorDataType Mavg(NumericType operand)
        {
            int x, y, i, r, dataCount;
            // The validity is read before Abs replaces the operand. It is attached to every
            // divisor below, so the operand's flag takes part in each Div.
            IValidityQualifier operantValidity = ((IQualifiedDouble)operand.Obj).Validity;
            QualifiedDoubleVectorCollection returnData = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection rowData = new QualifiedDoubleCollection();
            operand = operand.Abs();
            // A window of 2r + 1 wider than the row is cut to the widest that fits: Dimension 5
            // with operand 3 asks for 7, so r becomes (5 - 1) / 2 = 2. Otherwise r is the
            // operand's magnitude floored, so 1.9 gives 1.
            if (((IQualifiedDouble)operand.Obj).Value * 2 + 1 > vectorData.Dimension)
            {
                r = (int)Math.Floor((double)((vectorData.Dimension - 1) / 2));
            }
            else
            {
                r = (int)Math.Floor(((IQualifiedDouble)operand.Obj).Value);
            }

            IQualifiedDouble accum;
            for (x = 0; x < vectorData.Count; x++)
            {
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    accum = null;
                    dataCount = 0;
                    if (!double.IsNaN(r) && r >= 0)
                    {
                        for (i = y - r; i <= y + r; i++)
                        {
                            if (i >= 0 && i < vectorData.Dimension && !double.IsNaN(vectorData[x][i].Value) && vectorData[x][i].Validity.Valid)
                            {
                                if (accum == null)
                                {
                                    accum = (IQualifiedDouble)vectorData[x][i].Clone();
                                }
                                else
                                {
                                    accum = accum.Add(vectorData[x][i]);
                                }
                                dataCount++;
                            }
                        }
                    }
                    // A position whose window holds no usable element gives NaN marked invalid.
                    if (dataCount > 0)
                    {
                        accum = accum.Div(DataModels.FullScaleQualifiedDouble.Create(dataCount, operantValidity.Valid));
                    }
                    else
                    {
                        accum = new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                    }
                    rowData.Add(accum);
                }

                returnData.Add(rowData);
                rowData.Clear();
            }
            VectorDataType returnValue = new VectorDataType(returnData);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Largest valid, non-NaN value in each row, rebuilt from its value alone: [3, NaN, 7, 1]
        /// gives 7. A row with none gives NaN marked invalid. The result has Dimension 1 and is
        /// flagged dimensionShrunk.
        /// </summary>
        public VectorDataType Max()
        {
            int x, y;
            QualifiedDoubleVectorCollection returnData = new QualifiedDoubleVectorCollection(1);
            QualifiedDoubleCollection rowData = new QualifiedDoubleCollection();
            IQualifiedDouble max;
            for (x = 0; x < vectorData.Count; x++)
            {
                max = null;
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Validity.Valid && !double.IsNaN(vectorData[x][y].Value))
                    {
                        if (max == null)
                        {
                            max = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                        }
                        else
                        {
                            if (vectorData[x][y].Value > max.Value)
                            {
                                max = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                            }
                        }
                    }
                }
                if (max == null)
                {
                    max = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                rowData.Add(max);

                returnData.Add(rowData);
                rowData.Clear();
            }
            VectorDataType returnValue = new VectorDataType(returnData);
            returnValue.dimensionShrunk = true;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Like Max, plus the 1-based position of the maximum as a second element. The result has
        /// Dimension 2 and is not dimension-shrunk.
        /// </summary>
        public VectorDataType MaxAndIndex()
        {
            QualifiedDoubleVectorCollection returnData = new QualifiedDoubleVectorCollection(2);
            QualifiedDoubleCollection rowData = new QualifiedDoubleCollection();
            int x;
            IQualifiedDouble maxValue, index;
            int max_index;
            int y;
            for (x = 0; x < vectorData.Count; x++)
            {
                maxValue = null;
                index = null;
                max_index = -1;
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Validity.Valid && !double.IsNaN(vectorData[x][y].Value))
                    {
                        if (maxValue == null)
                        {
                            maxValue = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                            max_index = y;
                        }
                        else
                        {
                            // The strict > keeps the first of equal maxima, so [3, 7, 7, 1] gives
                            // [7, 2].
                            if (vectorData[x][y].Value > maxValue.Value)
                            {
                                maxValue = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                                max_index = y;
                            }
                        }
                    }
                }
                if (maxValue == null)
                {
                    maxValue = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                if (max_index < 0)
                {
                    index = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                else
                {
                    index = new FullScaleQualifiedDouble(max_index + 1);
                }
                rowData.Add(maxValue);
                rowData.Add(index);

                returnData.Add(rowData);
                rowData.Clear();
            }
            VectorDataType returnValue = new VectorDataType(returnData);
            returnValue.dimensionShrunk = false;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Smallest valid, non-NaN value per row, with the same rules as Max: [3, NaN, 7, 1] gives
        /// 1.
        /// </summary>
        public VectorDataType Min()
        {
            int x, y;
            QualifiedDoubleVectorCollection returnData = new QualifiedDoubleVectorCollection(1);
            QualifiedDoubleCollection rowData = new QualifiedDoubleCollection();
            IQualifiedDouble min;
            for (x = 0; x < vectorData.Count; x++)
            {
                min = null;
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Validity.Valid && !double.IsNaN(vectorData[x][y].Value))
                    {
                        if (min == null)
                        {
                            min = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                        }
                        else
                        {
                            if (vectorData[x][y].Value < min.Value)
                            {
                                min = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                            }
                        }
                    }
                }
                if (min == null)
                {
                    min = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                rowData.Add(min);

                returnData.Add(rowData);
                rowData.Clear();
            }
            VectorDataType returnValue = new VectorDataType(returnData);
            returnValue.dimensionShrunk = true;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Like Min, plus the 1-based position of the first minimum: [4, 1, 1] gives [1, 2].
        /// </summary>
        public VectorDataType MinAndIndex()
        {
            QualifiedDoubleVectorCollection returnData = new QualifiedDoubleVectorCollection(2);
            QualifiedDoubleCollection rowData = new QualifiedDoubleCollection();
            int x;
            IQualifiedDouble minValue, index;
            int min_index;
            int y;
            for (x = 0; x < vectorData.Count; x++)
            {
                minValue = null;
                index = null;
                min_index = -1;
                for (y = 0; y < vectorData.Dimension; y++)
                {
                    if (vectorData[x][y].Validity.Valid && !double.IsNaN(vectorData[x][y].Value))
                    {
                        if (minValue == null)
                        {
                            minValue = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                            min_index = y;
                        }
                        else
                        {
                            if (vectorData[x][y].Value < minValue.Value)
                            {
                                minValue = new FullScaleQualifiedDouble(vectorData[x][y].Value);
                                min_index = y;
                            }
                        }
                    }
                }
                if (minValue == null)
                {
                    minValue = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                if (min_index < 0)
                {
                    index = new FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false));
                }
                else
                {
                    index = new FullScaleQualifiedDouble(min_index + 1);
                }
                rowData.Add(minValue);
                rowData.Add(index);

                returnData.Add(rowData);
                rowData.Clear();
            }
            VectorDataType returnValue = new VectorDataType(returnData);
            returnValue.dimensionShrunk = false;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Copies one row chosen by a 1-based index. After the shift the cast truncates toward
        /// zero, so 2.9 selects the second row and 0.5 becomes -0.5 and then 0, the first row;
        /// anything lower, or past the last row, throws ArgumentOutOfRangeException.
        /// </summary>
        public VectorDataType Extract(NumericType operand)
        {
            operand = (NumericType)operand.Sub(new NumericType(1));
            int index = (int)((IQualifiedDouble)operand.Obj).Value;
            if (index < 0 || index >= vectorData.Count)
            {
                throw new ArgumentOutOfRangeException("Specified index is out of range.");
            }
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            int j;
            for (j = 0; j < vectorData.Dimension; j++)
            {
                // The elements are copied with their qualifiers.
                aq.Add((IQualifiedDouble)vectorData[index][j].Clone());
            }

            av.Add(aq);
            aq.Clear();
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            // The copy is flagged countShrunk when the source had several rows, so the single row
            // broadcasts against tables of that height later; from a one-row source it stays
            // unshrunk.
            if (Count > 1)
            {
                returnValue.countShrunk = true;
            }
            else
            {
                returnValue.countShrunk = false;
            }
            return returnValue;
        }
        /// <summary>
        /// Sine per element with validity copied, in the same pattern as Cos.
        /// </summary>
        public VectorDataType Sin()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Sin(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Square root of each element's magnitude: -9 gives 3 rather than NaN. Validity is copied.
        /// </summary>
        public VectorDataType Sqrt()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    if (vectorData[i][j].Value >= 0)
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Sqrt(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                    }
                    else
                    {
                        aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Sqrt(-vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                    }
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Returns a copy with newValue written at element position var1Index of row var2Index,
        /// both 1-based; the receiver is not changed. The table grows when the target lies past its
        /// end: with 2 rows of 3, StoreAt(5, 1, v) gives 2 rows of 5, where the fifth element of
        /// row 0 is v and the fourth of row 0 and the fourth and fifth of row 1 are NaN marked
        /// invalid.
        /// </summary>
        public VectorDataType StoreAt(NumericType var1Index, NumericType var2Index, NumericType newValue)
        {
            int x, y;
            VectorDataType a = this;
            double var1IndexBase = ((IQualifiedDouble)var1Index.Obj).Value - 1;
            double var2IndexBase = ((IQualifiedDouble)var2Index.Obj).Value - 1;
            IQualifiedDouble var3 = (IQualifiedDouble)newValue.Obj;
            // Both indexes must be whole numbers; NaN or a fractional value such as 1.5 throws
            // ArgumentException.
            if (double.IsNaN(var1IndexBase) || Math.Ceiling(var1IndexBase) != var1IndexBase || double.IsNaN(var2IndexBase) || Math.Ceiling(var2IndexBase) != var2IndexBase)
            {
                throw new ArgumentException("Index must be integer.");
            }
            // A shrunk table is first widened up to the target so its broadcast value becomes
            // explicit: [5] with var1Index 3 becomes [5, 5, 5] and then [5, 5, v]. Storing at
            // position 1 skips widening and the table stays shrunk.
            if (a.dimensionShrunk && var1IndexBase > 0)
            {
                a = a.expandDimension((int)var1IndexBase + 1);
            }
            if (a.countShrunk && var2IndexBase > 0)
            {
                a = a.expandCount((int)var2IndexBase + 1);
            }
            int storedDimension = (int)Math.Max(a.vectorData.Dimension, var1IndexBase + 1);
            int storedCount = (int)Math.Max(a.vectorData.Count, var2IndexBase + 1);
            // The grown size is checked against the cap before the negative-index test; an index
            // of 0 or below then throws ArgumentOutOfRangeException.
            AssertVectorSize(storedDimension, storedCount);
            if (var1IndexBase < 0 || var2IndexBase < 0)
            {
                throw new ArgumentOutOfRangeException("Specified index is out of range.");
            }
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(storedDimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (x = 0; x < storedCount; x++)
            {
                for (y = 0; y < storedDimension; y++)
                {
                    if (x == var2IndexBase && y == var1IndexBase)
                    {
                        // newValue is stored as a clone.
                        aq.Add((IQualifiedDouble)var3.Clone());
                    }
                    else if (x < a.Count && y < a.Dimension)
                    {
                        aq.Add((IQualifiedDouble)a.vectorData[x][y].Clone());
                    }
                    else
                    {
                        aq.Add(new DataModels.FullScaleQualifiedDouble(double.NaN, new ValidityQualifier(false)));
                    }

                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = a.DimensionShrunk;
            // The flags come from the possibly widened copy, so widening before the store clears
            // them.
            returnValue.countShrunk = a.CountShrunk;
            return returnValue;
        }
        public VectorDataType Tan()
        {
            int i, j;
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
            for (i = 0; i < vectorData.Count; i++)
            {
                for (j = 0; j < vectorData.Dimension; j++)
                {
                    aq.Add(DataModels.FullScaleQualifiedDouble.Create(Math.Tan(vectorData[i][j].Value), vectorData[i][j].Validity.Valid));
                }

                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Returns the same text for every vector; the contents are not rendered.
        /// </summary>
        public override string ToString()
        {
            return "...";
        }
        #endregion
        #region private
        /// <summary>
        /// Broadcasts a Dimension-1 vector along the element axis by repeating element 0 of each
        /// row, e.g. row [5] with dimension 3 becomes [5, 5, 5]. The new elements keep the value and
        /// the validity of element 0. If the flag is not set, this returns a clone
        /// unchanged, so callers can call it without checking first.
        /// </summary>
        private VectorDataType expandDimension(int dimension)
        {
            if (dimensionShrunk)
            {
                AssertVectorSize(dimension, Count);
                int x, y;
                QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(dimension);
                QualifiedDoubleCollection aq = new QualifiedDoubleCollection();
                for (x = 0; x < vectorData.Count; x++)
                {
                    for (y = 0; y < dimension; y++)
                    {
                        // Element 0 of the row is read for every position, since a shrunk row has
                        // only that one element.
                        aq.Add(FullScaleQualifiedDouble.Create(vectorData[x][0].Value, vectorData[x][0].Validity.Valid));
                    }

                    av.Add(aq);
                    aq.Clear();
                }
                // Built through the checking constructor: the dimension flag is cleared and
                // countShrunk is kept, which stays legal because Count does not change.
                return new VectorDataType(av, false, countShrunk);
            }
            return (VectorDataType)Clone();
        }
        /// <summary>
        /// Broadcasts a one-row table down the row axis by repeating row 0 count times, so [1, 2]
        /// with count 3 becomes three rows of [1, 2]. The size is checked first, and the result
        /// goes through the checking constructor with countShrunk cleared and dimensionShrunk kept.
        /// Without the flag it returns a plain clone.
        /// </summary>
        private VectorDataType expandCount(int count)
        {
            if (countShrunk)
            {
                AssertVectorSize(Dimension, count);
                int i;
                QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
                // The row buffer is built once from row 0 and added count times without clearing,
                // unlike the other builders in this type.
                QualifiedDoubleCollection aq = new QualifiedDoubleCollection(vectorData[0]);
                for (i = 0; i < count; i++)
                {
                    av.Add(aq);
                }

                return new VectorDataType(av, dimensionShrunk, false);
            }
            return (VectorDataType)Clone();
        }
        #endregion
        #region add18.11.24
        /// <summary>
        /// Successive ratios along each row: element 0 becomes 1.0 and each later element its value
        /// divided by the previous one, so [2, 4, 12] gives [1, 2, 3]. Division goes through the
        /// element's Div; size and flags are kept.
        /// </summary>
        public VectorDataType RatioOneself(VectorDataType operand)
        {
            QualifiedDoubleVectorCollection av = new QualifiedDoubleVectorCollection(vectorData.Dimension);
            int j;
            QualifiedDoubleCollection aq;
            int k;
            IQualifiedDouble tmp;
            for (j = 0; j < vectorData.Count; j++)
            {
                aq = new QualifiedDoubleCollection();
                for (k = 0; k < vectorData.Dimension; k++)
                {
                    if (k == 0)
                    {
                        aq.Add(new QualifiedDouble(1.0));
                    }
                    else
                    {
                        tmp = vectorData[j][k].Div(vectorData[j][k - 1]);
                        aq.Add(tmp);
                    }
                }
                av.Add(aq);
                aq.Clear();
            }
            VectorDataType returnValue = new VectorDataType(av);
            returnValue.dimensionShrunk = dimensionShrunk;
            returnValue.countShrunk = countShrunk;
            return returnValue;
        }
        /// <summary>
        /// Element-wise quotient, this divided by operand: the shrunk side is widened first, then
        /// Div does the work with its own size alignment and NaN padding.
        /// </summary>
        public VectorDataType Ratio(VectorDataType operand)
        {
            VectorDataType a = this;
            VectorDataType b = operand;
            if (a.dimensionShrunk && !b.dimensionShrunk)
            {
                a = a.expandDimension(b.vectorData.Dimension);
            }
            else if (!a.dimensionShrunk && b.dimensionShrunk)
            {
                b = b.expandDimension(a.vectorData.Dimension);
            }
            if (a.countShrunk && !b.countShrunk)
            {
                a = a.expandCount(b.vectorData.Count);
            }
            else if (!a.countShrunk && b.countShrunk)
            {
                b = b.expandCount(a.vectorData.Count);
            }
            return (VectorDataType)a.Div(b);
        }
        #endregion
    }
}
