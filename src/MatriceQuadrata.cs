/*
 * Extends the general matrix to square ones, adding determinant, adjugate, transpose, minor
 * extraction, row operations and three ways to invert. The matrix field points to the same array
 * as the base matrice, so writes through either name, including setElement, are seen by both. The
 * determinant clears the first column around one pivot row, then expands along that column and
 * recurses on the single minor left. The classic inverse divides the adjugate, built from such
 * determinants, by the determinant; the others go through Math.NET and through Gauss-Jordan
 * reduction of the matrix joined with the identity.
 */
using System;
using MathNet.Numerics.LinearAlgebra.Double;
using StructureSolver;

/// <summary>
/// Classe per la gestione di matrici quadrate, incluso metodi per il calcolo del determinante e della matrice inversa
/// </summary>
public class MatriceQuadrata : Matrice
{
    /// <summary>
    /// Second name for the base array, not a copy.
    /// </summary>
    public double[,] matrix;
    private int dim;

    public MatriceQuadrata(int n, double[,] m): base(n, n, m){
        dim = n;
        matrix = matrice;
    }
    public MatriceQuadrata(int n): base(n, n){
        dim = n;
        matrix = matrice;
    }
    /// <summary>
    /// The size is taken from the row count of m, and only its first n rows and n columns are
    /// copied.
    /// </summary>
    public MatriceQuadrata(Matrice m)
        : base(m.matrice.GetLength(0), m.matrice.GetLength(0), m.matrice)
    {
        dim = m.matrice.GetLength(0);
        matrix = matrice;
    }
    private static double determinante2per2(double[,] matrice){
        return matrice[0, 0] * matrice[1, 1] - matrice[1, 0] * matrice[0, 1];
    }
    /// <summary>
    /// calcola il determinante di una matrice qualsiasi con il metodo di eliminazione Gaussiana
    /// </summary>
    public double determinante(){
        int i, j, k;
        double toReturn = 0;

        // Sizes 1 and 2 are computed directly; larger sizes recurse down to them.
        if (dim == 2){
            toReturn = determinante2per2(matrix);
        } else if (dim == 1){
            toReturn = matrix[0, 0];

        } else {
            double[,] minorMatrix = new double[dim - 1, dim - 1]; // Matrice dei minori estratti da matrix
            double[,] newmatrix = new double[dim, dim]; // matrix + eventuale riga del minore   
            

            for (i = 0; i < dim; i++){
                for (j = 0; j < dim; j++)
                    newmatrix[i, j] = matrix[i, j];
            }
            bool controllo = false;
            //tendiamo la matrice
            i = 0;
            // Finds the first row i whose first entry is nonzero and adds multiples of it to every
            // other row so their first entry becomes 0; rows above i already have 0 there, so
            // their multiplier is 0. Adding a multiple of one row to another leaves the
            // determinant unchanged. If every first entry is 0, the loop stops at i == dim and the
            // result stays 0.
            while (!controllo)
            {
                if (i == dim)
                    controllo = true;
                else
                {
                    if (matrix[i, 0] == 0)
                        i++;
                    else
                    {
                        for (j = 0; j < i; j++)
                        {
                            double moltiplicatore = -(newmatrix[j, 0] / matrix[i, 0]);
                            for (k = 0; k < dim; k++)
                                newmatrix[j, k] = newmatrix[j, k] + matrix[i, k] * moltiplicatore;
                        }

                        for (j = i + 1; j < dim; j++)
                        {
                            double moltiplicatore = -(matrix[j, 0] / matrix[i, 0]);

                            for (k = 0; k < dim; k++)
                                newmatrix[j, k] = newmatrix[j, k] + matrix[i, k] * moltiplicatore;
                        }
                        controllo = true;
                    }
                }
            }
            // Cofactor expansion along column 0 with sign (-1)^j; after the elimination only the
            // pivot row is nonzero there, so only one minor is evaluated. For example, in
            // [[2,1,0],[4,3,0],[0,0,1]] row 1 becomes [0,1,0], and the result is 2 *
            // det([[1,0],[0,1]]) = 2.
            for (j = 0; j <= dim - 1; j++)
            {
                if (newmatrix[j, 0] != 0)
                {
                    // The third argument of eliminaRigaColonna removes a first-index row and the
                    // fourth a second-index column, so this call drops row j and column 0.
                    minorMatrix = eliminaRigaColonna(newmatrix, dim, j, 0).matrix;
                    toReturn += newmatrix[j, 0] * (Math.Pow(-1, j + 2)) *
                                new MatriceQuadrata(dim - 1, minorMatrix).determinante();
                }
            }
        }
        return toReturn;
    }

    /// <summary>
    /// ritorna la matrice aggiunta
    /// </summary>
    public MatriceQuadrata matriceAggiunta(){
        int i, j;
        double[,] matrixreturn = new double[dim, dim];
        MatriceQuadrata matrixTrasp = trasposta();

       // Entry [j,i] is (-1)^(i+j) times the determinant of the transpose without row j and column
       // i, which is the original without row i and column j. Cofactor (i,j) therefore lands at
       // [j,i], giving the transposed cofactor matrix; the square trasposta below supplies the
       // transpose.
       for (i = 0; i < dim; i++){
            for (j = 0; j < dim; j++){
                matrixreturn[j, i] = (Math.Pow(-1, i + j + 2) * eliminaRigaColonna(matrixTrasp.matrix, dim, j, i).determinante());
            }
        }
        return new MatriceQuadrata(dim, matrixreturn);
    }

    /// <summary>
    /// Returns a copy in which every cell of row `row` is divided by value; m itself is unchanged,
    /// and a value of 0 puts infinities or NaN in that row.
    /// </summary>
    public static MatriceQuadrata multiplyRow(MatriceQuadrata m, int row, double value){
        double[,] matTemp;

        double[,] mat = m.matrix;
        int rowIndex = mat.GetLength(0);/* row */
        int colIndex = mat.GetLength(1);/* column */

        matTemp = new double[rowIndex, colIndex];

        for (int i = 0; i < rowIndex; ++i)
        {
            for (int j = 0; j < colIndex; ++j)
            {
                if(i == row)
                    matTemp[i, j] = mat[i, j] / value;
                else
                    matTemp[i, j] = mat[i, j];
               
            }
        }
        return new MatriceQuadrata(matTemp.GetLength(0), matTemp);
    }

    /// <summary>
    /// Returns a copy with rows i1 and i2 swapped, or a plain copy when they are equal; the array
    /// must be square, because its row count is used as the size.
    /// </summary>
    public static MatriceQuadrata exchangeRows(double[,] matrice, int i1, int i2){
        double[,] ret = new double[matrice.GetLength(0), matrice.GetLength(1)];
        for (int i = 0; i < matrice.GetLength(0); i++){
            for (int j = 0; j < matrice.GetLength(1); j++){
                if (i == i1)
                    ret[i, j] = matrice[i2, j];
                else if (i == i2)
                    ret[i, j] = matrice[i1, j];
                else
                    ret[i, j] = matrice[i, j];
            }
        }
        return new MatriceQuadrata(ret.GetLength(0), ret);
    }

    /// <summary>
    /// Returns a copy where the first row of `row` is added cell by cell to row rowIndex; row needs
    /// at least as many columns as matrice.
    /// </summary>
    public static MatriceQuadrata addRow(double[,] matrice, double[,] row, int rowIndex){
        double[,] toReturn = new double[matrice.GetLength(0), matrice.GetLength(1)];
        for (int i = 0; i < matrice.GetLength(0); i++){
            for (int j = 0; j < matrice.GetLength(1); j++){
                if (i == rowIndex)
                    toReturn[i, j] = matrice[i, j] + row[0, j];
                else
                    toReturn[i, j] = matrice[i, j];
            }
        }
        return new MatriceQuadrata(toReturn.GetLength(0), toReturn);
    }
    /// <summary>
    /// ritorna la matrice a RRE (Row Reduced Echelon) R di M
    /// </summary>
    public static Matrice toRREF(double[,] M){
        // Gauss-Jordan reduction. For each row r it looks for a nonzero entry in column lead at or
        // below r, moving to the next column when there is none, swaps that row up, divides it by
        // the pivot and subtracts multiples of it from every other row. Writes go into M, which
        // stays the caller's array until a swap replaces it with a copy. For example,
        // [[0,2],[1,3]] swaps to [[1,3],[0,2]] and reduces to [[1,0],[0,1]].
        int rows = M.GetLength(0);
        if (rows == 0)
            return null;
        int columns = M.GetLength(1);
        int lead = 0;
        for (int r = 0; r < rows; r++){
            if (columns <= lead)
                break;
            int i = r;
            while (M[i, lead] == 0.0){
                i++;
                if (i == rows){
                    i = r;
                    lead++;
                    // No column from lead onward has a nonzero entry at or below r, so M is
                    // already reduced and is returned as it stands.
                    if (columns == lead)
                        return new Matrice(M.GetLength(0), M.GetLength(1), M);

                }
            }
            if (i > r){
                double[,] toReturn = new double[M.GetLength(0), M.GetLength(1)];
                for (int _i = 0; _i < M.GetLength(0); _i++){
                    for (int j = 0; j < M.GetLength(1); j++){
                        if (_i == r)
                            toReturn[_i, j] = M[i, j];
                        else if (_i == i)
                            toReturn[_i, j] = M[r, j];
                        else
                            toReturn[_i, j] = M[_i, j];
                    }
                }
                M = toReturn;
            }
            double l = M[r, lead];
            for (int j = 0; j < columns; j++){
                M[r, j] = M[r, j] / l;
            }
            for (int _i = 0; _i < rows; _i++){
                if (_i != r){
                    double multiplier = M[_i,lead];
                    for (int j = 0; j < columns; j++){
                        M[_i, j] = M[_i, j] - multiplier * M[r, j];
                    }
                }
            }
            lead++;
        }
        return new Matrice(M.GetLength(0), M.GetLength(1), M);
    }
    /// <summary>
    /// ritorna la matrice inversa veloce
    /// </summary>
    public MatriceQuadrata matriceInversaFast()
    {
        
        // Determinant and inverse come from Math.NET's DenseMatrix; a determinant that rounds to 0
        // at 5 decimals throws instead of returning a result.
        DenseMatrix ainv = DenseMatrix.OfArray(matrix);
        double det = ainv.Determinant();
        if (Math.Round(det, 5) == 0)
            throw new Exception("Matrice Singolare");
        DenseMatrix invert = (DenseMatrix)ainv.Inverse();
        MatriceQuadrata toReturn = new MatriceQuadrata(dim);

        for (int i = 0; i < dim; i++)
            for (int j = 0; j < dim; j++)
                toReturn.setElement(invert.At(i, j), i, j);

        return toReturn;
    }
    /// <summary>
    /// ritorna la matrice inversa veloce
    /// </summary>
    public MatriceQuadrata matriceInversaFastB()
    {
        // Builds [A | I], with A on the left and the identity on the right, so that reducing to
        // RREF turns the right half into the inverse when A is invertible.
        double[,] doubleMatrix = new double[matrix.GetLength(0), matrix.GetLength(1) * 2];
        int x = matrix.GetLength(0), y = matrix.GetLength(1);
        int i, j;
        for (i = 0; i < x; i++)
            for (j = 0; j < y; j++)
                doubleMatrix[i, j] = matrix[i, j];

        for (i = 0; i < x; i++)
            for (j = y; j < y * 2; j++)
            {
                if (i == j - y)
                    doubleMatrix[i, j] = 1;
                else
                    doubleMatrix[i, j] = 0;
            }
        Matrice MatriceGrande = toRREF(doubleMatrix);
        double[,] matRREF = MatriceGrande.matrice;
        double[,] newdoubleMatrix = new double[x, y];
        // Right-half columns y through 2y-1 map to columns 0 through y-1; subtracting x works
        // because x equals y for a square matrix.
        for (i = 0; i < x; i++)
            for (j = y; j < y * 2; j++)
                newdoubleMatrix[i, j - x] = matRREF[i, j];
        bool poss = true;
        // Checks the candidate by multiplying it with the original: each entry must round at 6
        // decimals to 1 on the diagonal and to 0 elsewhere, otherwise null is returned.
        double[,] temp = prodottoRigheColonne(matrix, newdoubleMatrix);
        for (int k = 0; k < temp.GetLength(0); k++)
            for (int l = 0; l < temp.GetLength(1); l++)
                if (k == l)
                {
                    if (Math.Round(temp[k, l], 6) != 1)
                        poss = false;
                }
                else
                    if (Math.Round(temp[k, l], 6) != 0)
                        poss = false;
        if (poss)
            return new MatriceQuadrata(newdoubleMatrix.GetLength(0), newdoubleMatrix);
        return null;
    }
    /// <summary>
    /// Rounds m in place and returns that same instance.
    /// </summary>
    public static MatriceQuadrata round(MatriceQuadrata m, int decimals){
        for (int i = 0; i < m.matrix.GetLength(0); i++)
            for (int j = 0; j < m.matrix.GetLength(1); j++)
                m.matrix[i, j] = Math.Round(m.matrix[i, j], decimals);
        return m;
    }
    /// <summary>
    /// ritorna la matrice inversa classica
    /// </summary>
    public MatriceQuadrata matriceInversa()
    {
        int i, j;
        double det = determinante();

        // A determinant that rounds to 0 at 6 decimals yields null rather than an exception.
        if (Math.Round(det, 6) == 0)
            return null;

        double[,] matR;
        // A 1x1 matrix is handled apart, since its adjugate would need 0x0 minors; its inverse is
        // 1/a.
        if (dim == 1){
            matR = new double[dim, dim];
            matR[0, 0] = 1.0 / matrix[0, 0];
            return new MatriceQuadrata(dim, matR);
        }
        matR = new double[dim, dim];
        for (i = 0; i < dim; i++)
        {
            for (j = 0; j < dim; j++)
            {
                // Each entry is the adjugate entry over the determinant. For example,
                // [[4,7],[2,6]] has determinant 10 and adjugate [[6,-7],[-2,4]], giving
                // [[0.6,-0.7],[-0.2,0.4]].
                matR[i, j] = matriceAggiunta().matrix[i, j] / det;
            }
        }
        return new MatriceQuadrata(dim, matR);
    }
    /// <summary>
    /// setta a 0 righe e colonne dato un indice
    /// </summary>
    public void setRowColumnToZeroAndOne(int index){
        // Clears row index and column index in place, then puts 1 on their shared diagonal cell;
        // index 0 turns [[5,2],[2,3]] into [[1,0],[0,3]].
        for (int i = 0; i < dim; i++){
            matrix[index, i] = matrix[i, index] = 0.0;
        }
        matrix[index, index] = 1;
    }
    /// <summary>
    /// ritorna la matrice trasposta
    /// </summary>
    public MatriceQuadrata trasposta(){
        // Returns a MatriceQuadrata and hides the base transpose, which returns Matrice.
        double[,] toReturn = new double[dim, dim];
        for (int i = 0; i < dim; i++){
            for (int j = 0; j < dim; j++){
                toReturn[i, j] = matrix[j, i];
            }
        }
        return new MatriceQuadrata(dim, toReturn);
    }
    /// <summary>
    /// elimina la riga e le colonne specificate
    /// </summary>
    public static MatriceQuadrata eliminaRigaColonna(double[,] matr,int dim,int colonna, int riga){
        int k;
        // Removes first-index position colonna and second-index position riga, and cells past a
        // removed index shift back by one. With dim 3, colonna 1 and riga 0, rows 0 and 2 and
        // columns 1 and 2 are kept.
        double[,] newMat = new double[dim - 1, dim - 1];        // la nuova matrice minore 
        // muove le colonne 
        for (k = 0; k < dim; k++)
        {
            for (int a = 0; a < dim; a++)
            {
                if (a != riga && k != colonna)
                {
                    if (a < riga)
                    {
                        if (k < colonna)
                            newMat[k, a] = matr[k, a];
                        else
                            newMat[k - 1, a] = matr[k, a];
                    }
                    else
                    {
                        if (k < colonna)
                            newMat[k, a - 1] = matr[k, a];
                        else
                            newMat[k - 1, a - 1] = matr[k, a];
                    }
                }
            }
        }
        return new MatriceQuadrata(dim - 1, newMat);
    }
}
