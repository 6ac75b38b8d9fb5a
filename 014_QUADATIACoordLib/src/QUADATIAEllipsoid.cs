/*
 * Simple holders for ellipsoid definitions: QUADATIAEllipser keeps a name, a semi-major axis and a
 * flattening, and QUADATIATempPar holds an array of them.
 */
namespace QUADATIA.CoordLib

{
    public class QUADATIATempPar

    {

        public QUADATIAEllipser[] pEllipser;

    }



    public class QUADATIAEllipser

    {

        private string m_Name;



        public string Name

        {

            get { return m_Name; }



            set { m_Name = value; }

        }



        private double m_A;



        public double SemiMajorAxis

        {

            get { return m_A; }

            set { m_A = value; }

        }



        private double m_F;



        public double Flattening

        {

            get { return m_F; }

            set { m_F = value; }

        }



        /// <summary>
        /// Returns the name, so string conversion shows it; the result is null when Name was never
        /// set.
        /// </summary>
        public override string ToString()

        {



            return m_Name;

        }



    }

}
