/*
 * Stores a dense matrix of doubles as a two-dimensional array with its row and column counts, and
 * provides element access, row-by-column products, sum, difference, transpose and rank. The
 * operators and the transpose each build their result through the copying constructor, so the
 * operands are left unchanged. Rank works on a private copy: for each row index it reorders the
 * rows by how many leading zeros they have, then clears the entries below that row, and finally
 * counts the rows that ended up entirely zero.
 */
using System;

/// <summary>
/// Crea la matrice di dimensioni x e y
/// </summary>
public class Matrice
{
    /// <summary>
    /// Public so callers and the square subclass can read and write cells directly; the subclass
    /// keeps a second reference to this same array.
    /// </summary>
    public double[,] matrice;

    /// <summary>
    /// Row count (first array index), fixed at construction; yDim is the column count (second
    /// index).
    /// </summary>
    private int xDim;
    private int yDim;

    /// <summary>
    /// Adds d to the cell instead of replacing it; on a freshly built instance every cell is 0, so
    /// the cell ends up equal to d.
    /// </summary>
    public void addElement(double d, int x, int y){
        matrice[x, y] += d;
    }
    public double getElementByIndex(int x, int y){
        return matrice[x, y];
    }
    /// <summary>
    /// m3[i,j] is the sum of m1[i,k]*m2[k,j], with k running over the rows of m2, so m1 needs at
    /// least that many columns. For example, [[1,2]] times [[3],[4]] gives [[11]].
    /// </summary>
    public static double[,] prodottoRigheColonne(double[,] m1, double[,] m2){
        double[,] m3 = new double[m1.GetLength(0), m2.GetLength(1)];
        for (int i = 0; i <= m1.GetLength(0) - 1; i++){
            for (int j = 0; j <= m2.GetLength(1) - 1; j++){
                for (int k = 0; k <= m2.GetLength(0) - 1; k++){
                    m3[i, j] += m1[i, k] * m2[k, j];
                }
            }
        }
        return m3;
    }
    /// <summary>
    /// OVERLOAD
    /// </summary>
    public static double[] prodottoRigheColonne(double[,] m1, double[] m2){
        double[] m3 = new double[m1.GetLength(0)];
        for (int i = 0; i <= m1.GetLength(0) - 1; i++){
            for (int j = 0; j <= 0 ; j++){
                for (int k = 0; k <= m2.GetLength(0) - 1; k++){
                    m3[i] = m3[i] + (m1[i, k] * m2[k]);
                }
            }
        }
        return m3;
    }
    public void setElement(double d, int x, int y){
        matrice[x, y] = d;
    }
    /// <summary>
    /// moltiplica 2 matrici
    /// </summary>
    public static Matrice operator *(Matrice c1, Matrice c2){
        // The result has the rows of c1 and the columns of c2, and it holds its own copy of the
        // product array.
        return new Matrice(c1.xDim, c2.yDim, prodottoRigheColonne(c1.matrice, c2.matrice));
    }
    /// <summary>
    /// somma 2 matrici
    /// </summary>
    public static Matrice operator +(Matrice c1, Matrice c2){
        // Cells of matReturn start at 0, so addElement stores the plain sum of the two cells at
        // the same position.
        Matrice matReturn = new Matrice(c1.xDim, c1.yDim);
        for (int i = 0; i < c1.xDim; i++){
            for (int j = 0; j < c2.yDim; j++){
                matReturn.addElement(c1.getElementByIndex(i, j) + c2.getElementByIndex(i, j), i, j);
            }
        }
        return matReturn;
    }
    /// <summary>
    /// sottrai 2 matrici
    /// </summary>
    public static Matrice operator -(Matrice c1, Matrice c2){
        Matrice matReturn = new Matrice(c1.xDim, c1.yDim);
        for (int i = 0; i < c1.xDim; i++){
            for (int j = 0; j < c2.yDim; j++){
                matReturn.addElement(c1.getElementByIndex(i, j) - c2.getElementByIndex(i, j), i, j);
            }
        }
        return matReturn;
    }
    /// <summary>
    /// Ottieni la traspostra della matrice
    /// </summary>
    public Matrice trasposta(){
        // Rows and columns swap, so [[1,2,3]] becomes [[1],[2],[3]].
        double[,] newmatrice = new double[yDim, xDim];
        for (int i = 0; i < xDim; i++){
            for (int j = 0; j < yDim; j++){
                newmatrice[j, i] = matrice[i, j];
            }
        }
        return new Matrice(yDim, xDim, newmatrice);
    }
    /// <summary>
    /// contruttore 1
    /// </summary>
    public Matrice(int x, int y){
        xDim = x;
        yDim = y;
        matrice = new double[x, y];
        for (int i = 0; i < x; i++){
            for (int j = 0; j < y; j++){
                matrice[i, j] = 0.0;
            }
        }
    }
    /// <summary>
    /// costruttore 2
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="mx"></param>
    public Matrice(int x, int y, double[,] mx){
        xDim = x;
        yDim = y;
        matrice = new double[x, y];
        for (int i = 0; i < x; i++){
            for (int j = 0; j < y; j++){
                matrice[i, j] = mx[i, j];
            }
        }
    }
    /// <summary>
    /// calcola il rango della matrice
    /// </summary>
    public int rango(){
        int i, j, k;
        double[,] tempMatrice = new double[xDim, yDim];
        for (i = 0; i < xDim; i++){
            for (j = 0; j < yDim; j++){
                tempMatrice[i, j] = matrice[i, j];
            }
        }
        i = 0;
        // Pass i sorts the rows so those with fewer leading zeros come first, uses row i as the
        // pivot to clear the rows below it, and copies the result back before the next pass.
        while (i < xDim)
        {
            double[,] tempmat1 = annullaElementi(xDim, yDim, ordinaRighe(xDim, yDim, tempMatrice), i);
            for (k = 0; k < xDim; k++){
                for (j = 0; j < yDim; j++){
                    tempMatrice[k, j] = tempmat1[k, j];
                }
            }
            i++;
        }
        int counter = 0;
        int rango = xDim;
        // Rank is the row count minus the number of rows whose cells all compare exactly equal to
        // 0. For [[1,2],[2,4]] the first pass sorts to [[2,4],[1,2]] and clears the second row to
        // [0,0], giving 2 - 1 = 1.
        for (i = 0; i < xDim; i++){
            for (j = 0; j < yDim; j++){
                if (tempMatrice[i, j] == 0)
                    counter++;
            }
            if (counter == yDim)
                rango--;
            counter = 0;
        }
        return rango;
    }

    /// <summary>
    /// Reads from mx and writes to a copy. It finds the first column where row indexLineNotToJump
    /// is nonzero and subtracts the matching multiple of that row from every row below it, so those
    /// rows get 0 in that column; an all-zero pivot row changes nothing.
    /// </summary>
    private static double[,] annullaElementi(int x, int y, double[,] mx, int indexLineNotToJump){
        int i, j, k;
        double error = Math.Pow(10, -10);
        double[,] mxreturn = new double[x, y];
        for (i = 0; i < x; i++){
            for (j = 0; j < y; j++){
                mxreturn[i, j] = mx[i, j];
            }
        }
        j = 0;
        while (j < y)
        {
            if (mx[indexLineNotToJump, j] != 0)
            {
                double moltiplicatore;
                i = indexLineNotToJump + 1;
                while (i < x)
                {
                    moltiplicatore = -mx[i, j] / mx[indexLineNotToJump, j];
                    for (k = 0; k < y; k++){
                        mxreturn[i, k] = mx[i, k] + moltiplicatore * mx[indexLineNotToJump, k];
                        // A result within 1e-10 of its 5-decimal rounding is snapped to that
                        // rounding, so leftovers such as 1e-12 become exactly 0 and pass the exact
                        // zero test in rango.
                        double tempError = Math.Abs(Math.Round(mxreturn[i, k], 5) - mxreturn[i, k]);
                        if (tempError <= error)
                            mxreturn[i, k] = Math.Round(mxreturn[i, k], 5);
                    }
                    i++;
                }
                j = y;
            }
            j++;
        }
        return mxreturn;
    }

    /// <summary>
    /// Returns a copy of mx with its rows ordered by ascending count of leading zeros, where an
    /// all-zero row counts y. Each step picks the smallest remaining count, and because of &lt;= it
    /// takes the last of any tied rows; a picked row is then marked y+1. For example, counts [1,0]
    /// give the order row 1, row 0.
    /// </summary>
    private static double[,] ordinaRighe(int x, int y, double[,] mx){
        int i, j;
        int counter = 0;
        int[] zeroInline = new int[x];
        int[] rigaNewMatr = new int[x];
        i = 0;
        while (i < x)
        {
            j = 0;
            while (j < y)
            {
                if (mx[i, j] == 0)
                    counter++;
                else
                    j = y;
                j++;
            }
            zeroInline[i] = counter;
            counter = 0;
            i++;
        }
        counter = y + 1;
        int tempIndex = 0;
        i = 0;
        while (i < x)
        {
            j = 0;
            while (j < x)
            {
                if (zeroInline[j] <= counter)
                {
                    counter = zeroInline[j];
                    tempIndex = j;
                }
                j++;
            }
            zeroInline[tempIndex] = y + 1;
            rigaNewMatr[i] = tempIndex;
            counter = y + 1;
            i++;
        }
        double[,] mxreturn = new double[x, y];
        for (int k = 0; k < x; k++){
            for (i = 0; i < y; i++){
                mxreturn[k, i] = mx[rigaNewMatr[k], i];
            }
        }
        return mxreturn;
    }
}
