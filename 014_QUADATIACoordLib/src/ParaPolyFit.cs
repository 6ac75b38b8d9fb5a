/*
 * Holds two fit parameter sets, north and east, with an encryption flag and password, and moves
 * them to and from a text stream with one value per line. Encrypt and Decrypt shift only the
 * NorthFit values, by the password modulo 20. DataTextOut calls Encrypt before writing and Decrypt
 * after reading, so the write order and the read order must stay the same. Clone and the equality
 * operators work field by field.
 */
using System;




using System.IO;



namespace QUADATIA.CoordLib

{
    public struct ParaPolyFit

    {

        public int IsEncrypted;//是否被加密过

        public double EncryptionPWD;//加密密码

        public ParaPolyFitOne NorthFit;

        public ParaPolyFitOne EastFit;

        /// <summary>
        /// With bStore true, writes six lines to sw: flag, password, north P_res, north P_n, east
        /// P_res and east P_n; rw is not used. With bStore false, reads the same six lines from rw
        /// in that order. A missing or malformed line makes int.Parse or double.Parse throw,
        /// leaving the fields read so far already set.
        /// </summary>
        public void DataTextOut(StreamWriter sw, StreamReader rw, bool bStore)

        {

            if (bStore)

            {

                sw.WriteLine(this.IsEncrypted);

                if (this.IsEncrypted > 0)

                {

                    // Encrypt changes this struct's own fields, so after saving, the in-memory
                    // NorthFit values stay shifted and the flag is 1. If the flag is already 1,
                    // Encrypt does nothing, the random value is not used and the previous password
                    // is written.
                    Random rd = new Random();

                    double pwd = 1.0 * rd.Next();

                    Encrypt(pwd);

                    sw.WriteLine(this.EncryptionPWD);

                    sw.WriteLine(this.NorthFit.P_res);

                    sw.WriteLine(this.NorthFit.P_n);

                }

                else

                {

                    sw.WriteLine(this.EncryptionPWD);

                    sw.WriteLine(this.NorthFit.P_res);

                    sw.WriteLine(this.NorthFit.P_n);

                }

                sw.WriteLine(this.EastFit.P_res);

                sw.WriteLine(this.EastFit.P_n);

            }

            else

            {

                string Line = rw.ReadLine(); this.IsEncrypted = int.Parse(Line);

                if (this.IsEncrypted > 0)//加密过

                {

                    Line = rw.ReadLine(); this.EncryptionPWD = double.Parse(Line);

                    Line = rw.ReadLine(); this.NorthFit.P_res = int.Parse(Line);

                    Line = rw.ReadLine(); this.NorthFit.P_n = int.Parse(Line);

                    // Decrypt runs only after both north values are read, because it shifts those
                    // two values back; EastFit is read afterwards and is never shifted.
                    Decrypt(this.EncryptionPWD);

                }

                else

                {

                    Line = rw.ReadLine(); this.EncryptionPWD = double.Parse(Line);

                    Line = rw.ReadLine(); this.NorthFit.P_res = int.Parse(Line);

                    Line = rw.ReadLine(); this.NorthFit.P_n = int.Parse(Line);

                }

                Line = rw.ReadLine(); this.EastFit.P_res = int.Parse(Line);

                Line = rw.ReadLine(); this.EastFit.P_n = int.Parse(Line);

            }

        }



        /// <summary>
        /// Shifts both NorthFit values left by (int)(pwd % 20) bits. For example, pwd 45 gives 5,
        /// so P_res 3 becomes 96. A flag already at 1 leaves everything unchanged, so encrypting
        /// twice does not shift twice.
        /// </summary>
        public void Encrypt(double pwd)

        {

            if (this.IsEncrypted == 1) return;

            this.IsEncrypted = 1;

            this.EncryptionPWD = pwd;

            this.NorthFit.P_res = this.NorthFit.P_res << ((int)(pwd % 20.0));

            this.NorthFit.P_n = this.NorthFit.P_n << ((int)(pwd % 20.0));

        }



        /// <summary>
        /// Reverses Encrypt with a right shift by the same (int)(pwd % 20): with pwd 45, 96
        /// &gt;&gt; 5 gives 3 again. It runs only when the flag is nonzero and gives back the
        /// original values only with the same pwd, as long as the left shift pushed no bits out.
        /// </summary>
        public void Decrypt(double pwd)

        {

            if (this.IsEncrypted == 0) return;

            this.IsEncrypted = 0;

            this.EncryptionPWD = pwd;

            this.NorthFit.P_res = this.NorthFit.P_res >> ((int)(pwd % 20.0));

            this.NorthFit.P_n = this.NorthFit.P_n >> ((int)(pwd % 20.0));

        }



        /// <summary>
        /// par is declared without new, so every one of its four fields must be assigned before it
        /// is returned; a field added to the struct needs an assignment here too.
        /// </summary>
        public ParaPolyFit Clone()

        {

            ParaPolyFit par;



            par.IsEncrypted = this.IsEncrypted;

            par.EncryptionPWD = this.EncryptionPWD;

            par.NorthFit = this.NorthFit;

            par.EastFit = this.EastFit;

            return (par);

        }



        /// <summary>
        /// Returns false at the first differing field; NorthFit and EastFit are compared with their
        /// own type's != operator.
        /// </summary>
        public static bool operator ==(ParaPolyFit par1, ParaPolyFit par2)

        {

            if (par1.IsEncrypted != par2.IsEncrypted) return false;

            if (par1.EncryptionPWD != par2.EncryptionPWD) return false;

            if (par1.NorthFit != par2.NorthFit) return false;

            if (par1.EastFit != par2.EastFit) return false;

            return true;

        }



        public static bool operator !=(ParaPolyFit par1, ParaPolyFit par2)

        {

            if (par1.IsEncrypted != par2.IsEncrypted) return true;

            if (par1.EncryptionPWD != par2.EncryptionPWD) return true;

            if (par1.NorthFit != par2.NorthFit) return true;

            if (par1.EastFit != par2.EastFit) return true;

            return false;

        }

    }

}
