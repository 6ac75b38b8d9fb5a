/*
 * Stores the polynomial orders of three regressions (east, north and up) with an encryption flag
 * and password, and reads or writes them one value per line. Encrypt and Decrypt shift all three
 * orders by the password modulo 20. DataTextOut encrypts before writing and decrypts after
 * reading, so the file holds the shifted orders whenever the flag is positive. Clone copies each
 * field, and the equality operators compare the fields in order.
 */
using System;




using System.IO;



namespace QUADATIA.CoordLib

{
    public struct ParaPolyRegression

    {

        public int IsEncrypted;//是否被加密过

        public double EncryptionPWD;//加密密码

        public ParaPolyRegressionOne EastRegression;

        public ParaPolyRegressionOne NorthRegression;

        public ParaPolyRegressionOne UpRegression;



        /// <summary>
        /// Writing and reading use the same five-line layout: flag, password, east order, north
        /// order, up order. rw is not touched when storing, and sw is not touched when loading. A
        /// short or malformed stream makes int.Parse or double.Parse throw partway through, leaving
        /// the earlier fields already set.
        /// </summary>
        public void DataTextOut(StreamWriter sw, StreamReader rw, bool bStore)

        {

            if (bStore)

            {

                sw.WriteLine(this.IsEncrypted);

                if (this.IsEncrypted > 0)//加密过

                {

                    // Encrypt works on this struct in place, so after the call the orders in
                    // memory are the shifted ones and the flag is 1. If the flag is already 1,
                    // Encrypt does nothing and the previous password is the one written.
                    Random rd = new Random();

                    double pwd = (double)(rd.Next());//Next方法会产生一个0 到int.MaxValue间的随机数。

                    this.Encrypt(pwd);

                    sw.WriteLine(this.EncryptionPWD);//将密码输出，下次访问时判断加密结果时需要用到

                }

                else

                {

                    sw.WriteLine(this.EncryptionPWD);

                }

                sw.WriteLine(this.EastRegression.nPolyOrder);

                sw.WriteLine(this.NorthRegression.nPolyOrder);

                sw.WriteLine(this.UpRegression.nPolyOrder);

            }

            else

            {

                string Line = rw.ReadLine(); this.IsEncrypted = int.Parse(Line);

                if (this.IsEncrypted > 0)//加密过

                {

                    Line = rw.ReadLine(); this.EncryptionPWD = double.Parse(Line);

                    Line = rw.ReadLine(); this.EastRegression.nPolyOrder = int.Parse(Line);

                    Line = rw.ReadLine(); this.NorthRegression.nPolyOrder = int.Parse(Line);

                    Line = rw.ReadLine(); this.UpRegression.nPolyOrder = int.Parse(Line);

                    // All three orders must be read before Decrypt shifts them back with the
                    // password just read.
                    Decrypt(this.EncryptionPWD);

                }

                else

                {

                    Line = rw.ReadLine(); this.EncryptionPWD = double.Parse(Line);

                    Line = rw.ReadLine(); this.EastRegression.nPolyOrder = int.Parse(Line);

                    Line = rw.ReadLine(); this.NorthRegression.nPolyOrder = int.Parse(Line);

                    Line = rw.ReadLine(); this.UpRegression.nPolyOrder = int.Parse(Line);

                }

            }

        }



        /// <summary>
        /// Each order is shifted left by (int)(pwd % 20) bits. For example, pwd 1000003 gives 3, so
        /// an order of 4 is stored as 32. The early return stops a second call from shifting again.
        /// </summary>
        public void Encrypt(double pwd)

        {

            if (this.IsEncrypted == 1) return;

            this.IsEncrypted = 1;

            this.EncryptionPWD = pwd;

            this.EastRegression.nPolyOrder = this.EastRegression.nPolyOrder << ((int)(pwd % 20));

            this.NorthRegression.nPolyOrder = this.NorthRegression.nPolyOrder << ((int)(pwd % 20));

            this.UpRegression.nPolyOrder = this.UpRegression.nPolyOrder << ((int)(pwd % 20));

        }



        /// <summary>
        /// Reverses Encrypt by shifting each order right by the same number of bits (32 &gt;&gt; 3
        /// is 4 in the example above), and only when the flag is nonzero; a different pwd gives
        /// different orders.
        /// </summary>
        public void Decrypt(double pwd)

        {

            if (this.IsEncrypted == 0) return;

            this.IsEncrypted = 0;

            this.EncryptionPWD = pwd;

            this.EastRegression.nPolyOrder = this.EastRegression.nPolyOrder >> ((int)(pwd % 20));

            this.NorthRegression.nPolyOrder = this.NorthRegression.nPolyOrder >> ((int)(pwd % 20));

            this.UpRegression.nPolyOrder = this.UpRegression.nPolyOrder >> ((int)(pwd % 20));

        }



        /// <summary>
        /// par is an unassigned local struct, so each of its five fields has to be set before it is
        /// returned.
        /// </summary>
        public ParaPolyRegression Clone()

        {

            ParaPolyRegression par;



            par.IsEncrypted = this.IsEncrypted;

            par.EncryptionPWD = this.EncryptionPWD;

            par.EastRegression = this.EastRegression;

            par.NorthRegression = this.NorthRegression;

            par.UpRegression = this.UpRegression;

            return (par);

        }



        /// <summary>
        /// Compares the flag, the password and then each regression with that type's != operator,
        /// stopping at the first difference.
        /// </summary>
        public static bool operator ==(ParaPolyRegression par1, ParaPolyRegression par2)

        {

            if (par1.IsEncrypted != par2.IsEncrypted) return false;

            if (par1.EncryptionPWD != par2.EncryptionPWD) return false;

            if (par1.EastRegression != par2.EastRegression) return false;

            if (par1.NorthRegression != par2.NorthRegression) return false;

            if (par1.UpRegression != par2.UpRegression) return false;

            return true;

        }



        public static bool operator !=(ParaPolyRegression par1, ParaPolyRegression par2)

        {

            if (par1.IsEncrypted != par2.IsEncrypted) return true;

            if (par1.EncryptionPWD != par2.EncryptionPWD) return true;

            if (par1.EastRegression != par2.EastRegression) return true;

            if (par1.NorthRegression != par2.NorthRegression) return true;

            if (par1.UpRegression != par2.UpRegression) return true;

            return false;

        }

    }

}
