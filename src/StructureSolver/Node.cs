using System;

namespace StructureSolver
{
    public class Node
    {

        bool isHinged;

        double xC, yC,          //Coordinate Cartesiane
            fX, fY, mZ;         //Componenti delle Forze

        /// <summary>
        /// PlaneFrame may set mCostr itself for a node where every attached beam is hinged.
        /// </summary>
        bool xCostr, yCostr, mCostr;        //Vincoli

        double sX, sY;

        /// <summary>
        /// PlaneFrame uses this as a 1-based position, with the node's degrees of freedom starting
        /// at (ID - 1) * 3; the two-argument constructor leaves it at 0 until SetID is called.
        /// </summary>
        int i;

        //Costruttore con memorizzazione coordinate2D
        public Node(double coorX, double coorY) { xC = coorX; yC = coorY; }

        public Node(double coorX, double coorY, int ID) { xC = coorX; yC = coorY; i = ID; }

        public bool hinged
        {
            get
            {
                return this.isHinged;
            }
        }
        //Impoosta l'id del nodo
        public void SetID(int id) { i = id; }

        //Restituisce l'ID del nodo
        public int GetID { get { return i; } }

        //Definisce le coordinide del nodo x
        public double X { get { return xC; } set { xC = value; } }

        //Definisce le coordinide del nodo y
        public double Y { get { return yC; } set { yC = value; } }

        public double spostamentoX
        {
            get
            {
                return this.sX;
            }
            set
            {
                // 15 is the most decimal places Math.Round accepts for a double; a larger count
                // throws.
                this.sX = Math.Round(value, 15);
            }
        }

        public double spostamentoY
        {
            get
            {
                return this.sY;
            }
            set
            {
                this.sY = Math.Round(value, 15);
            }
        }

        //Metodi Booleani
        //Indica se la cosntrollo esterno x è stato bloccato
        public bool xBlocked() { return xCostr; }

        //Indica se la cosntrollo esterno y è stato bloccato
        public bool yBlocked() { return yCostr; }

        //Indica se la cosntrollo esterno m è stato bloccato
        public bool mBlocked() { return mCostr; }

        //Metodi
        //Imposta se i controlli esterni nel nodo devono essere o no bloccati
        public void setCostraints(bool x, bool y, bool m) { xCostr = x; yCostr = y; mCostr = m; }

        //Imposta le forze applicate al nodo
        public void setForces(double x, double y, double m) { fX = x; fY = y; mZ = m; }


    }
}
