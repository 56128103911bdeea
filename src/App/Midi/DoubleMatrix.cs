/*
 * Wraps a two-dimensional array of doubles and provides matrix arithmetic on it:
 * element-by-element sum and difference, the row-by-column product, scaling, exact equality,
 * transpose, determinant and inverse. The static operations read Data from their arguments and
 * return a new DoubleMatrix around a newly allocated array. Determinant and Inverse instead run
 * elimination directly on this.Data, keeping a copy that is written back before their main
 * returns. Inverse calls IsSquare and IsSingular first, so a full determinant pass comes before
 * every inversion. InvertArray can hand over to InvertByAdjugate when elimination meets an
 * unusable diagonal. Dimension indices, loop starts, steps and numeric constants come from
 * ConstantTable, and messages and formats come from StringTable.
 */
namespace App.Midi {
    using System.Runtime.CompilerServices;
    using System;
    
    public class DoubleMatrix {
        
        /// <summary>
        /// Public and held by reference: the array constructor stores the caller's array itself.
        /// Writes through the indexer and the in-place elimination in Determinant and Inverse
        /// therefore act on the same storage the caller holds.
        /// </summary>
        public double[,] Data;
        
        private static DoubleMatrix empty;
        
        /// <summary>
        /// Every cell starts at 0.0 because new arrays are zero-initialised, and the same holds for
        /// the rows-by-columns overload.
        /// </summary>
        public DoubleMatrix(int size) {
            this.Data = new double[size, size];
        }
        
        public DoubleMatrix(int rows, int columns) {
            this.Data = new double[rows, columns];
        }
        
        /// <summary>
        /// Keeps the given array rather than copying it; a null argument is stored as is, and later
        /// member calls that read Data will throw NullReferenceException.
        /// </summary>
        public DoubleMatrix(double[,] data) {
            this.Data = data;
        }
        
        public static DoubleMatrix Empty {
            get {
                return empty;
            }
        }
        
        /// <summary>
        /// Reads and writes Data directly, so indices outside the array's bounds throw
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int row, int column] {
            get {
                return this.Data[row, column];
            }
            set {
                this.Data[row, column] = value;
            }
        }
        
        /// <summary>
        /// Compares the lengths of the two dimensions chosen by the table lookups. Inverse tests
        /// this before IsSingular, so for non-square data Determinant is not reached from there.
        /// </summary>
        public bool IsSquare {
            get {
                return (this.Data.GetLength(ConstantTable.Get(15232)) == this.Data.GetLength(ConstantTable.Get(15236)));
            }
        }
        
        /// <summary>
        /// Runs a full determinant on every read and compares it with exact equality, so a result
        /// that differs from the table value only by rounding does not count. Because Determinant
        /// throws for non-square data, reading this on a non-square matrix throws.
        /// </summary>
        public bool IsSingular {
            get {
                return (this.Determinant() == ConstantTable.GetDouble(15240));
            }
        }
        
        /// <summary>
        /// Rows and Columns each report the length of one dimension chosen through ConstantTable.
        /// </summary>
        public int Rows {
            get {
                return this.Data.GetLength(ConstantTable.Get(15248));
            }
        }
        
        public int Columns {
            get {
                return this.Data.GetLength(ConstantTable.Get(15252));
            }
        }
        
        /// <summary>
        /// Requires both compared dimension pairs to match, otherwise throws ArgumentException
        /// before allocating. The sum goes into a new array, leaving both inputs untouched. With
        /// length0 = 2 and length2 = 3 on both sides, the result is 2 by 3 and each cell is left
        /// plus right at that index.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public static DoubleMatrix Add(DoubleMatrix left, DoubleMatrix right) {
            int length0 = left.Data.GetLength(ConstantTable.Get(15256));
            int length1 = right.Data.GetLength(ConstantTable.Get(15260));
            int length2 = left.Data.GetLength(ConstantTable.Get(15264));
            int length3 = right.Data.GetLength(ConstantTable.Get(15268));
            if (((length0 != length1) 
                        || (length2 != length3))) {
                throw new ArgumentException(StringTable.Get(88091));
            }
            double[,] result = new double[length0, length2];
            for (int i = ConstantTable.Get(15272); (i < length0); i = (i + ConstantTable.Get(15284))) {
                for (int j = ConstantTable.Get(15276); (j < length2); j = (j + ConstantTable.Get(15280))) {
                    result[i, j] = (left.Data[i, j] 
                                    + right.Data[i, j]);
                }
            }
            return new DoubleMatrix(result);
        }
        
        /// <summary>
        /// Same shape check and traversal as Add but computes left minus right per cell, so
        /// argument order matters: cells holding 5 and 2 give 3, and with the arguments swapped
        /// they give -3.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public static DoubleMatrix Subtract(DoubleMatrix left, DoubleMatrix right) {
            int length0 = left.Data.GetLength(ConstantTable.Get(15288));
            int length1 = right.Data.GetLength(ConstantTable.Get(15292));
            int length2 = left.Data.GetLength(ConstantTable.Get(15296));
            int length3 = right.Data.GetLength(ConstantTable.Get(15300));
            if (((length0 != length1) 
                        || (length2 != length3))) {
                throw new ArgumentException(StringTable.Get(88091));
            }
            double[,] result = new double[length0, length2];
            for (int i = ConstantTable.Get(15304); (i < length0); i = (i + ConstantTable.Get(15316))) {
                for (int j = ConstantTable.Get(15308); (j < length2); j = (j + ConstantTable.Get(15312))) {
                    result[i, j] = (left.Data[i, j] 
                                    - right.Data[i, j]);
                }
            }
            return new DoubleMatrix(result);
        }
        
        /// <summary>
        /// Only the inner sizes are checked: length2 of left must equal length1 of right. The
        /// result is length0 by length3, and each cell accumulates left[i, k] * right[k, j] over k.
        /// For length0 = 2, length2 = length1 = 3 and length3 = 4, the result is 2 by 4 and each
        /// cell sums products over the k range below 3.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public static DoubleMatrix Multiply(DoubleMatrix left, DoubleMatrix right) {
            int length0 = left.Data.GetLength(ConstantTable.Get(15320));
            int length1 = right.Data.GetLength(ConstantTable.Get(15324));
            int length2 = left.Data.GetLength(ConstantTable.Get(15328));
            int length3 = right.Data.GetLength(ConstantTable.Get(15332));
            if ((length2 != length1)) {
                throw new ArgumentException(StringTable.Get(88152));
            }
            double[,] result = new double[length0, length3];
            for (int i = ConstantTable.Get(15336); (i < length0); i = (i + ConstantTable.Get(15356))) {
                for (int j = ConstantTable.Get(15340); (j < length3); j = (j + ConstantTable.Get(15352))) {
                    for (int k = ConstantTable.Get(15344); (k < length1); k = (k + ConstantTable.Get(15348))) {
                        // Accumulating in place relies on result being newly allocated, so every
                        // cell is 0.0 before its first product is added.
                        result[i, j] = (result[i, j] 
                                        + (left.Data[i, k] 
                                        * right.Data[k, j]));
                    }
                }
            }
            return new DoubleMatrix(result);
        }
        
        /// <summary>
        /// Delegates to ScaleArray, which fills a new array, so the source matrix keeps its values.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public static DoubleMatrix ScalarMultiply(double scalar, DoubleMatrix matrix) {
            return new DoubleMatrix(ScaleArray(scalar, matrix.Data));
        }
        
        /// <summary>
        /// Returns false at once on a shape mismatch. Otherwise it compares every cell with exact
        /// double equality and keeps scanning after a mismatch. A NaN cell compares unequal even to
        /// itself, so a matrix holding NaN never equals any matrix. Null arguments throw
        /// NullReferenceException at the first Data access.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public static bool AreEqual(DoubleMatrix left, DoubleMatrix right) {
            bool result = true;
            int length0 = left.Data.GetLength(ConstantTable.Get(15364));
            int length1 = right.Data.GetLength(ConstantTable.Get(15368));
            int length2 = left.Data.GetLength(ConstantTable.Get(15372));
            int length3 = right.Data.GetLength(ConstantTable.Get(15376));
            if (((length0 != length1) 
                        || (length2 != length3))) {
                return false;
            }
            for (int i = ConstantTable.Get(15384); (i < length0); i = (i + ConstantTable.Get(15400))) {
                for (int j = ConstantTable.Get(15388); (j < length2); j = (j + ConstantTable.Get(15396))) {
                    if ((left.Data[i, j] != right.Data[i, j])) {
                        result = false;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Exact negation of AreEqual, so it follows the same shape rule and NaN behaviour.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public static bool NotEqual(DoubleMatrix left, DoubleMatrix right) {
            return !AreEqual(left, right);
        }
        
        public override bool Equals(object other) {
            // A null or non-DoubleMatrix argument gives false, because "is" is false for null.
            if (!(other is DoubleMatrix)) {
                return false;
            }
            return AreEqual(this, ((DoubleMatrix)(other)));
        }
        
        /// <summary>
        /// Hashes the object's identity through RuntimeHelpers, so the value does not depend on the
        /// contents of Data.
        /// </summary>
        public override int GetHashCode() {
            return RuntimeHelpers.GetHashCode(this);
        }
        
        /// <summary>
        /// Writes each row on its own console line. Every cell is formatted with a StringTable
        /// format string and followed by a StringTable separator, and a blank line follows the last
        /// row.
        /// </summary>
        public void Print() {
            int length0 = this.Data.GetLength(ConstantTable.Get(15412));
            int length1 = this.Data.GetLength(ConstantTable.Get(15416));
            for (int i = ConstantTable.Get(15420); (i < length0); i = (i + ConstantTable.Get(15432))) {
                for (int j = ConstantTable.Get(15424); (j < length1); j = (j + ConstantTable.Get(15428))) {
                    Console.Write(string.Concat(this.Data[i, j].ToString(StringTable.Get(88211)), StringTable.Get(88216)));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }
        
        /// <summary>
        /// Same layout as Print(), but the caller's format string replaces the table format for
        /// every cell.
        /// </summary>
        public void Print(string format) {
            int length0 = this.Data.GetLength(ConstantTable.Get(15436));
            int length1 = this.Data.GetLength(ConstantTable.Get(15440));
            for (int i = ConstantTable.Get(15444); (i < length0); i = (i + ConstantTable.Get(15456))) {
                for (int j = ConstantTable.Get(15448); (j < length1); j = (j + ConstantTable.Get(15452))) {
                    Console.Write(string.Concat(this.Data[i, j].ToString(format), StringTable.Get(88216)));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }
        
        /// <summary>
        /// The &amp;&amp; short-circuits, so for a non-square matrix IsSingular, and with it
        /// Determinant's exception, is skipped and the ArgumentException below is thrown instead.
        /// For a square one, IsSingular runs a whole DeterminantOf pass before InvertArray starts
        /// its own elimination.
        /// </summary>
        public DoubleMatrix Inverse() {
            if ((this.IsSquare 
                        && (this.IsSingular == false))) {
                // InvertArray works on this.Data itself but writes its saved copy back before each
                // of its returns, and the array it returns is a new one.
                return new DoubleMatrix(InvertArray(this.Data));
            }
            throw new ArgumentException(StringTable.Get(88223));
        }
        
        /// <summary>
        /// Returns a new matrix over a new transposed array; Data is left unchanged.
        /// </summary>
        public DoubleMatrix Transpose() {
            return new DoubleMatrix(TransposeArray(this.Data));
        }
        
        /// <summary>
        /// Equivalent to the size constructors: the new array is zero-filled.
        /// </summary>
        public static DoubleMatrix Create(int size) {
            return new DoubleMatrix(new double[size, size]);
        }
        
        public static DoubleMatrix Create(int rows, int columns) {
            return new DoubleMatrix(new double[rows, columns]);
        }
        
        /// <summary>
        /// Uses only its two arguments, never this. The dividend is inverted, with Inverse's
        /// exceptions propagating, and that inverse is multiplied on the left of divisor, so
        /// Multiply's inner-size check applies to that pair.
        /// </summary>
        public DoubleMatrix Divide(DoubleMatrix dividend, DoubleMatrix divisor) {
            return Multiply(dividend.Inverse(), divisor);
        }
        
        /// <summary>
        /// Rejects non-square data with ArgumentException up front, because DeterminantOf's own
        /// size check only prints a message.
        /// </summary>
        public double Determinant() {
            if ((this.IsSquare == false)) {
                throw new ArgumentException(StringTable.Get(88326));
            }
            return DeterminantOf(this.Data);
        }
        
        /// <summary>
        /// Inverts by row operations applied in step to two arrays. The caller's matrix is reduced
        /// in place, while the array from CreateIdentity receives the same swaps, divisions and
        /// subtractions and so ends up holding the result. A full copy is taken before any change
        /// and written back into matrix before either return.
        /// </summary>
        private static double[,] InvertArray(double[,] matrix) {
            int length0 = matrix.GetLength(ConstantTable.Get(15460));
            int length1 = matrix.GetLength(ConstantTable.Get(15464));
            // A size mismatch is thrown and caught in the same block, so it only prints a
            // StringTable message and elimination goes on.
            try {
                if ((length0 != length1)) {
                    throw new Exception();
                }
            }
            catch {
                Console.WriteLine(StringTable.Get(88423));
            }
            // Filled before the swap below, so writing copy back also undoes that swap.
            double[,] copy = new double[length0, length1];
            double[,] identity = CreateIdentity(length0);
            for (int i = ConstantTable.Get(15468); (i < length0); i = (i + ConstantTable.Get(15480))) {
                for (int j = ConstantTable.Get(15472); (j < length1); j = (j + ConstantTable.Get(15476))) {
                    copy[i, j] = matrix[i, j];
                }
            }
            double sign = ConstantTable.GetDouble(15484);
            // When the pivot cell chosen by the table indices equals a table value, the first row
            // i whose entry in that column differs is swapped into the pivot row in both arrays,
            // and the break ends the search.
            if ((matrix[ConstantTable.Get(15492), ConstantTable.Get(15496)] == ConstantTable.GetDouble(15500))) {
                for (int i = ConstantTable.Get(15508); (i < length0); i = (i + ConstantTable.Get(15540))) {
                    if ((matrix[i, ConstantTable.Get(15512)] != ConstantTable.GetDouble(15516))) {
                        SwapRows(matrix, ConstantTable.Get(15524), i);
                        SwapRows(identity, ConstantTable.Get(15528), i);
                        sign = (sign * ConstantTable.GetDouble(15532));
                        break;
                    }
                }
            }
            // The identity-side division comes first because it reads matrix's pivot before
            // matrix's own row is divided; in the other order the divisor would already have
            // changed.
            sign = (sign * matrix[ConstantTable.Get(15544), ConstantTable.Get(15548)]);
            DivideRow(identity, ConstantTable.Get(15552), matrix[ConstantTable.Get(15556), ConstantTable.Get(15560)]);
            DivideRow(matrix, ConstantTable.Get(15564), matrix[ConstantTable.Get(15568), ConstantTable.Get(15572)]);
            // Forward pass: for each row j, each earlier row i is subtracted from row j scaled by
            // matrix[j, i], then row j is divided by its diagonal when that diagonal differs from
            // the table value.
            for (int j = ConstantTable.Get(15576); (j < length0); j = (j + ConstantTable.Get(15636))) {
                for (int i = ConstantTable.Get(15580); (i < j); i = (i + ConstantTable.Get(15584))) {
                    // Identity is updated before matrix because matrix[j, i] is the factor, and
                    // the matrix call changes that cell.
                    SubtractRow(identity, j, i, matrix[j, i]);
                    SubtractRow(matrix, j, i, matrix[j, i]);
                }
                if ((matrix[j, j] != ConstantTable.GetDouble(15588))) {
                    sign = (sign * matrix[j, j]);
                    DivideRow(identity, j, matrix[j, j]);
                    DivideRow(matrix, j, matrix[j, j]);
                }
                // If the diagonal still equals the table value and some later entry in row j does
                // not, elimination is abandoned: matrix is restored from copy and InvertByAdjugate
                // computes the result from copy. If no later entry differs, the loop moves on to
                // the next row.
                if ((matrix[j, j] == ConstantTable.GetDouble(15596))) {
                    for (int i = (j + ConstantTable.Get(15604)); (i < length1); i = (i + ConstantTable.Get(15632))) {
                        if ((matrix[j, i] != ConstantTable.GetDouble(15608))) {
                            for (int k = ConstantTable.Get(15616); (k < length0); k = (k + ConstantTable.Get(15628))) {
                                for (int l = ConstantTable.Get(15620); (l < length1); l = (l + ConstantTable.Get(15624))) {
                                    matrix[k, l] = copy[k, l];
                                }
                            }
                            return InvertByAdjugate(copy);
                        }
                    }
                }
            }
            // Backward pass: from the last row down, each row j clears column j in the rows above
            // it, again updating identity before matrix so both receive the same factor.
            for (int j = (length0 - ConstantTable.Get(15640)); (j > ConstantTable.Get(15660)); j = (j - ConstantTable.Get(15656))) {
                for (int i = (j - ConstantTable.Get(15644)); (i >= ConstantTable.Get(15652)); i = (i - ConstantTable.Get(15648))) {
                    SubtractRow(identity, i, j, matrix[i, j]);
                    SubtractRow(matrix, i, j, matrix[i, j]);
                }
            }
            // Restores the caller's values, including any rows swapped earlier, before returning
            // the array that now holds the result.
            for (int j = ConstantTable.Get(15664); (j < length0); j = (j + ConstantTable.Get(15676))) {
                for (int i = ConstantTable.Get(15668); (i < length1); i = (i + ConstantTable.Get(15672))) {
                    matrix[j, i] = copy[j, i];
                }
            }
            return identity;
        }
        
        /// <summary>
        /// Computes each result cell as a sign term raised to a power that grows with i + j, times
        /// the determinant of the minor without row i and column j, divided by the whole
        /// determinant. The grid is then transposed. The input is only read through DeterminantOf
        /// and MinorOf.
        /// </summary>
        private static double[,] InvertByAdjugate(double[,] matrix) {
            int length0 = matrix.GetLength(ConstantTable.Get(15680));
            int length1 = matrix.GetLength(ConstantTable.Get(15684));
            double[,] result = new double[length0, length1];
            // Pre-fills the cells this loop visits with a table value.
            for (int i = ConstantTable.Get(15688); (i < length0); i = (i + ConstantTable.Get(15708))) {
                for (int j = ConstantTable.Get(15692); (j < length1); j = (j + ConstantTable.Get(15704))) {
                    result[i, j] = ConstantTable.GetDouble(15696);
                }
            }
            // As in InvertArray, a size mismatch here and a determinant equal to the table value
            // below are thrown and caught locally, so each only prints a message and the
            // computation continues.
            try {
                if ((length0 != length1)) {
                    throw new Exception();
                }
            }
            catch {
                Console.WriteLine(StringTable.Get(88423));
            }
            double determinant = DeterminantOf(matrix);
            try {
                if ((determinant == ConstantTable.GetDouble(15712))) {
                    throw new ArgumentException(StringTable.Get(88512));
                }
            }
            catch (System.Exception ex) {
                Console.WriteLine(string.Concat(StringTable.Get(88595), ex.Message));
            }
            for (int i = ConstantTable.Get(15720); (i < length0); i = (i + ConstantTable.Get(15744))) {
                for (int j = ConstantTable.Get(15724); (j < length1); j = (j + ConstantTable.Get(15740))) {
                    // MinorOf builds a fresh array for every cell, so each cell costs its own full
                    // DeterminantOf pass.
                    double minorDeterminant = DeterminantOf(MinorOf(matrix, i, j));
                    result[i, j] = ((Math.Pow(ConstantTable.GetDouble(15728), ((i + j) + ConstantTable.Get(15736))) 
                                    * minorDeterminant) / determinant);
                }
            }
            // Transposing places the value computed for row i, column j at row j, column i of the
            // returned array.
            result = TransposeArray(result);
            return result;
        }
        
        /// <summary>
        /// Divides every cell of one row in place. The divisor is not checked here: a zero divisor
        /// gives infinity or NaN under floating-point rules rather than an exception, so callers
        /// compare the pivot first.
        /// </summary>
        private static void DivideRow(double[,] matrix, int row, double divisor) {
            int length1 = matrix.GetLength(ConstantTable.Get(15748));
            for (int j = ConstantTable.Get(15752); (j < length1); j = (j + ConstantTable.Get(15756))) {
                matrix[row, j] = (matrix[row, j] / divisor);
            }
        }
        
        /// <summary>
        /// Performs targetRow minus factor times sourceRow in place. factor is passed by value, so
        /// a caller passing matrix[targetRow, sourceRow] keeps the value read before the row
        /// changes.
        /// </summary>
        private static void SubtractRow(double[,] matrix, int targetRow, int sourceRow, double factor) {
            int length1 = matrix.GetLength(ConstantTable.Get(15760));
            for (int j = ConstantTable.Get(15764); (j < length1); j = (j + ConstantTable.Get(15768))) {
                matrix[targetRow, j] = (matrix[targetRow, j] 
                                - (factor * matrix[sourceRow, j]));
            }
        }
        
        /// <summary>
        /// Exchanges two rows cell by cell in place and returns the same array. Equal row indices
        /// leave the row unchanged.
        /// </summary>
        private static double[,] SwapRows(double[,] matrix, int firstRow, int secondRow) {
            int length1 = matrix.GetLength(ConstantTable.Get(15772));
            int length2 = matrix.GetLength(ConstantTable.Get(15776));
            double temp = ConstantTable.GetDouble(15780);
            for (int j = ConstantTable.Get(15788); (j < length2); j = (j + ConstantTable.Get(15792))) {
                temp = matrix[firstRow, j];
                matrix[firstRow, j] = matrix[secondRow, j];
                matrix[secondRow, j] = temp;
            }
            return matrix;
        }
        
        /// <summary>
        /// Builds a new size-by-size array with one table value where i == j and another everywhere
        /// else.
        /// </summary>
        private static double[,] CreateIdentity(int size) {
            double[,] result = new double[size, size];
            for (int i = ConstantTable.Get(15796); (i < size); i = (i + ConstantTable.Get(15824))) {
                for (int j = ConstantTable.Get(15800); (j < size); j = (j + ConstantTable.Get(15820))) {
                    if ((i == j)) {
                        result[i, j] = ConstantTable.GetDouble(15804);
                    }
                    else {
                        result[i, j] = ConstantTable.GetDouble(15812);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Multiplies each cell into a new array of the same shape; scalar 2 and a cell holding 1.5
        /// give 3.
        /// </summary>
        private static double[,] ScaleArray(double scalar, double[,] matrix) {
            int length1 = matrix.GetLength(ConstantTable.Get(15828));
            int length2 = matrix.GetLength(ConstantTable.Get(15832));
            double[,] result = new double[length1, length2];
            for (int i = ConstantTable.Get(15836); (i < length1); i = (i + ConstantTable.Get(15848))) {
                for (int j = ConstantTable.Get(15840); (j < length2); j = (j + ConstantTable.Get(15844))) {
                    result[i, j] = (scalar * matrix[i, j]);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Reduces the input array in place, keeping a copy in m, and returns s. s is the running
        /// product of every divisor applied to a row, together with the factor applied for a row
        /// swap. The size and empty checks below only print messages, so execution continues past
        /// them.
        /// </summary>
        private static double DeterminantOf(double[,] matrix) {
            int i = ConstantTable.Get(15852);
            int length0 = matrix.GetLength(ConstantTable.Get(15856));
            int length1 = matrix.GetLength(ConstantTable.Get(15860));
            double[,] m = new double[length0, length1];
            int n;
            double s;
            for (int j = ConstantTable.Get(15864); (j < length0); j = (j + ConstantTable.Get(15876))) {
                for (i = ConstantTable.Get(15868); (i < length1); i = (i + ConstantTable.Get(15872))) {
                    m[j, i] = matrix[j, i];
                }
            }
            n = ConstantTable.Get(15880);
            s = ConstantTable.GetDouble(15884);
            try {
                if ((length0 != length1)) {
                    throw new ArgumentException(StringTable.Get(88608));
                }
            }
            catch (System.Exception ex) {
                Console.WriteLine(ex.Message);
            }
            try {
                if ((length0 == 0)) {
                    throw new ArgumentException(StringTable.Get(88657));
                }
            }
            catch (System.Exception ex) {
                Console.WriteLine(ex.Message);
            }
            // For the size matching the table value, returns a difference of two products of
            // table-indexed cells before any swap, so the array is not modified on this path.
            if ((length0 == ConstantTable.Get(15892))) {
                return ((matrix[ConstantTable.Get(15896), ConstantTable.Get(15900)] 
                            * matrix[ConstantTable.Get(15904), ConstantTable.Get(15908)]) 
                            - (matrix[ConstantTable.Get(15912), ConstantTable.Get(15916)] 
                            * matrix[ConstantTable.Get(15920), ConstantTable.Get(15924)]));
            }
            // If the pivot cell equals a table value, the first row n whose entry in that column
            // differs is swapped into the pivot row, and s is scaled by a table factor for the
            // swap.
            if ((matrix[ConstantTable.Get(15928), ConstantTable.Get(15932)] == ConstantTable.GetDouble(15936))) {
                for (n = ConstantTable.Get(15944); (n < length0); n = (n + ConstantTable.Get(15972))) {
                    if ((matrix[n, ConstantTable.Get(15948)] != ConstantTable.GetDouble(15952))) {
                        SwapRows(matrix, ConstantTable.Get(15960), n);
                        s = (s * ConstantTable.GetDouble(15964));
                        break;
                    }
                }
            }
            if ((matrix[ConstantTable.Get(15976), ConstantTable.Get(15980)] == ConstantTable.GetDouble(15984))) {
                return ConstantTable.GetDouble(15992);
            }
            // s takes the pivot before the row is divided, so the product keeps the factor the
            // division removes.
            s = (s * matrix[ConstantTable.Get(16000), ConstantTable.Get(16004)]);
            DivideRow(matrix, ConstantTable.Get(16008), matrix[ConstantTable.Get(16012), ConstantTable.Get(16016)]);
            // For each row j, earlier rows are subtracted using matrix[j, i] as the factor, then a
            // diagonal that differs from the table value is multiplied into s and divided out.
            for (int j = ConstantTable.Get(16020); (j < length0); j = (j + ConstantTable.Get(16088))) {
                for (i = ConstantTable.Get(16024); (i < j); i = (i + ConstantTable.Get(16028))) {
                    SubtractRow(matrix, j, i, matrix[j, i]);
                }
                if ((matrix[j, j] != ConstantTable.GetDouble(16032))) {
                    s = (s * matrix[j, j]);
                    DivideRow(matrix, j, matrix[j, j]);
                }
                // A diagonal still equal to the table value is repaired by subtracting a scaled
                // later column k from column j. Subtracting a multiple of one column from another
                // leaves the determinant unchanged, so s only takes the new diagonal divided out
                // next.
                if ((matrix[j, j] == ConstantTable.GetDouble(16040))) {
                    for (int k = (j + ConstantTable.Get(16048)); (k < length1); k = (k + ConstantTable.Get(16068))) {
                        if ((matrix[j, k] != ConstantTable.GetDouble(16052))) {
                            SubtractColumn(matrix, j, k, ConstantTable.GetDouble(16060));
                            s = (s * matrix[j, j]);
                            DivideRow(matrix, j, matrix[j, j]);
                            break;
                        }
                    }
                }
                // If no later column changed the diagonal, the array is restored from m and a
                // table value is returned.
                if ((matrix[j, j] == ConstantTable.GetDouble(16072))) {
                    for (int row = 0; (row < length0); row = (row + 1)) {
                        for (int column = 0; (column < length1); column = (column + 1)) {
                            matrix[row, column] = m[row, column];
                        }
                    }
                    return ConstantTable.GetDouble(16080);
                }
            }
            // Writes the saved values back so the caller's array ends as it started, then returns
            // the accumulated product.
            for (int j = ConstantTable.Get(16092); (j < length0); j = (j + ConstantTable.Get(16104))) {
                for (i = ConstantTable.Get(16096); (i < length1); i = (i + ConstantTable.Get(16100))) {
                    matrix[j, i] = m[j, i];
                }
            }
            return s;
        }
        
        /// <summary>
        /// Copies every cell outside excludedRow and excludedColumn into a smaller array. p counts
        /// kept rows and q kept columns; q resets for each source row, and p advances only for kept
        /// rows, so the kept cells pack together without gaps. One dimension's length drives both
        /// loops.
        /// </summary>
        private static double[,] MinorOf(double[,] matrix, int excludedRow, int excludedColumn) {
            int length0 = matrix.GetLength(ConstantTable.Get(16108));
            double[,] result = new double[(length0 - ConstantTable.Get(16112)), (length0 - ConstantTable.Get(16116))];
            int p = ConstantTable.Get(16120);
            for (int i = ConstantTable.Get(16124); (i < length0); i = (i + ConstantTable.Get(16148))) {
                int q = ConstantTable.Get(16128);
                if ((i != excludedRow)) {
                    for (int j = ConstantTable.Get(16132); (j < length0); j = (j + ConstantTable.Get(16140))) {
                        if ((j != excludedColumn)) {
                            result[p, q] = matrix[i, j];
                            q = (q + ConstantTable.Get(16136));
                        }
                    }
                    p = (p + ConstantTable.Get(16144));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Allocates the swapped shape, so with length0 = 2 and length1 = 3 the result is 3 by 2,
        /// and each result[i, j] takes matrix[j, i].
        /// </summary>
        private static double[,] TransposeArray(double[,] matrix) {
            int length0 = matrix.GetLength(ConstantTable.Get(16152));
            int length1 = matrix.GetLength(ConstantTable.Get(16156));
            double[,] result = new double[length1, length0];
            for (int j = ConstantTable.Get(16160); (j < length0); j = (j + ConstantTable.Get(16172))) {
                for (int i = ConstantTable.Get(16164); (i < length1); i = (i + ConstantTable.Get(16168))) {
                    result[i, j] = matrix[j, i];
                }
            }
            return result;
        }
        
        /// <summary>
        /// Column counterpart of SubtractRow: subtracts factor times sourceColumn from targetColumn
        /// in every row, in place.
        /// </summary>
        private static void SubtractColumn(double[,] matrix, int targetColumn, int sourceColumn, double factor) {
            int length0 = matrix.GetLength(ConstantTable.Get(16176));
            int length1 = matrix.GetLength(ConstantTable.Get(16180));
            for (int i = ConstantTable.Get(16184); (i < length0); i = (i + ConstantTable.Get(16188))) {
                matrix[i, targetColumn] = (matrix[i, targetColumn] 
                                - (factor * matrix[i, sourceColumn]));
            }
        }
    }
}
