/*
 * Holds legacy coordinate-transformation parameter sets as mutable structs and moves them to and
 * from a line-oriented text stream: a seven-parameter set of origins, shifts, rotations with
 * deviations and a scale, plus three four-parameter variants. Each DataTextOut writes GetString's
 * semicolon-separated line when bStore is true, and only the first two structs parse lines back,
 * choosing which lines to consume from nVersion. Those same two structs add a reversible
 * Encrypt/Decrypt pair that chains each field into the next using a numeric password, with the
 * state recorded in IsEncrypted. Because all four are value types, DataTextOut, Encrypt, Decrypt
 * and UpdateUVW change only the variable they are called on, never a copy returned from a property
 * or indexer.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 旧数据结构兼容类――七参数 06-07
    /// </summary>
    public struct ZHDLGOOneStepSeven
    {
        /// <summary>
        /// 是否加密
        /// </summary>
        public int IsEncrypted;

        /// <summary>
        /// 根据加密数据的密码
        /// </summary>
        public double EncryptionPWD;
        /// <summary>
        /// 7参数X0
        /// </summary>
        private double originX;
        /// <summary>
        /// 7参数Y0
        /// </summary>
        private double originY;
        /// <summary>
        /// 7参数Z0
        /// </summary>
        private double originZ;
        /// <summary>
        /// 7参数DX
        /// </summary>
        private double shiftX;
        /// <summary>
        /// 7参数DY
        /// </summary>
        private double shiftY;
        /// <summary>
        /// 7参数DZ
        /// </summary>
        private double shiftZ;
        /// <summary>
        /// 7参数WX
        /// </summary>
        private double rotationX;
        /// <summary>
        /// 7参数sWX
        /// </summary>
        private double rotationXDeviation;
        /// <summary>
        /// 7参数WY
        /// </summary>
        private double rotationY;
        /// <summary>
        /// 7参数sWY
        /// </summary>
        private double rotationYDeviation;
        /// <summary>
        /// 7参数WZ
        /// </summary>
        private double rotationZ;
        /// <summary>
        /// 7参数sWZ
        /// </summary>
        private double rotationZDeviation;
        /// <summary>
        /// 7参数K
        /// </summary>
        private double scaleFactor;

        /// <summary>
        /// T3C改造 从字符窜恢复 加密读写放在外面修改
        /// </summary>
        /// <param name="sw">流对象</param>
        /// <param name="rw">流对象</param>
        /// <param name="nVersion">版本号</param>
        /// <param name="bStore">true 写入 false 读入</param>
        public void DataTextOut( StreamWriter sw, StreamReader rw , int nVersion ,  bool bStore )
        {
             // On store, the single GetString line is written and the method returns at once. The
             // encryption line, which the read path consumes for version 5 and later, is not
             // written by this method.
             string str1;
             if ( bStore )
             {
                 sw.WriteLine(this.GetString());
                 return;
             }
             // Only versions 4 through 7 carry a parameter line. For any other version no line is
             // consumed here, and the thirteen parameters keep whatever values they already held.
             switch ( nVersion )
             {
                 case 4:
                 case 5:
                 case 6:
                 case 7:
                     {
                         // A line must be available at this point: ReadLine returns null at end of
                         // stream, and the Length check below would then throw
                         // NullReferenceException.
                         str1 = rw.ReadLine();
                         // A blank or one-character line stands for "no stored parameters", so all
                         // thirteen values are zeroed rather than parsed.
                         if ( str1.Length <= 1 )
                         {
                             #region 默认值
                             this.originX = 0;
                             this.originY = 0;
                             this.originZ = 0;
                             this.shiftX = 0;
                             this.shiftY = 0;
                             this.shiftZ = 0;
                             this.rotationX = 0;
                             this.rotationXDeviation = 0;
                             this.rotationY = 0;
                             this.rotationYDeviation = 0;
                             this.rotationZ = 0;
                             this.rotationZDeviation = 0;
                             this.scaleFactor = 0;
                             #endregion
                             break;
                         }
                         int nIndex = 0;
                         #region 读取数据
                         this.originX = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.originY = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.originZ = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.shiftX = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.shiftY = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.shiftZ = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.rotationX = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.rotationXDeviation = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.rotationY = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.rotationYDeviation = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.rotationZ = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.rotationZDeviation = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         this.scaleFactor = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                         #endregion
                         break;
                     }
                 default   :
                     {
                         break;
                     }
             }
             // From version 5 on, an encryption line follows. It is read even for versions above
             // 7, where no parameter line was read before it.
             if ( nVersion >= 5 )
             {
                 str1 = rw.ReadLine();
                 // A blank or one-character encryption line marks the data as plain, with a zero
                 // password.
                 if ( str1.Length <= 1 )
                 {
                     this.IsEncrypted = 0;
                     this.EncryptionPWD = 0;
                 }
                 else
                 {
                     int nIndex = 0;
                     // The flag is read as an integer, then the password as a double, in that
                     // order. A word that is not a number makes Convert throw FormatException.
                     this.IsEncrypted = System.Convert.ToInt32(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                     this.EncryptionPWD = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                 }
             }
             return ;
        }
        /// <summary>
        /// 返回当前字符窜
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
            // Builds one line of all thirteen values in DataTextOut's read order, each followed by
            // "; ", including the last. With originX 1.5 and everything else 0, the line starts
            // "1.5; 0; 0; " and ends "0; ". Numbers use current-culture ToString. IsEncrypted and
            // EncryptionPWD are not part of this line.
            return originX.ToString() + "; " + originY.ToString() + "; " + originZ.ToString() + "; "
                + shiftX.ToString() + "; " + shiftY.ToString() + "; " + shiftZ.ToString() + "; "
                + rotationX.ToString() + "; " + rotationXDeviation.ToString() + "; "
                + rotationY.ToString() + "; " + rotationYDeviation.ToString() + "; " + rotationZ.ToString() + "; "
                + rotationZDeviation.ToString() + "; " + scaleFactor.ToString() + "; ";

        }
        /// <summary>
        /// 7参数X0
        /// </summary>
        public double OriginX
        {
            get { return originX; }
            set { originX = value; }
        }
        /// <summary>
        /// 7参数Y0
        /// </summary>
        public double OriginY
        {
            get { return originY; }
            set { originY = value; }
        }
        /// <summary>
        /// 7参数Z0
        /// </summary>
        public double OriginZ
        {
            get { return originZ; }
            set { originZ = value; }
        }
        /// <summary>
        /// 7参数DX
        /// </summary>
        public double ShiftX
        {
            get { return shiftX; }
            set { shiftX = value; }
        }
        /// <summary>
        /// 7参数DY
        /// </summary>
        public double ShiftY
        {
            get { return shiftY; }
            set { shiftY = value; }
        }
        /// <summary>
        /// 7参数DZ
        /// </summary>
        public double ShiftZ
        {
            get { return shiftZ; }
            set { shiftZ = value; }
        }
        /// <summary>
        /// 7参数WX
        /// </summary>
        public double RotationX
        {
            get { return rotationX; }
            set { rotationX = value; }
        }
        /// <summary>
        /// 7参数sWX
        /// </summary>
        public double RotationXDeviation
        {
            get { return rotationXDeviation; }
            set { rotationXDeviation = value; }
        }
        /// <summary>
        /// 7参数WY
        /// </summary>
        public double RotationY
        {
            get { return rotationY; }
            set { rotationY = value; }
        }
        /// <summary>
        /// 7参数sWY
        /// </summary>
        public double RotationYDeviation
        {
            get { return rotationYDeviation; }
            set { rotationYDeviation = value; }
        }
        /// <summary>
        /// 7参数WZ
        /// </summary>
        public double RotationZ
        {
            get { return rotationZ; }
            set { rotationZ = value; }
        }
        /// <summary>
        /// 7参数sWZ
        /// </summary>
        public double RotationZDeviation
        {
            get { return rotationZDeviation; }
            set { rotationZDeviation = value; }
        }
        /// <summary>
        /// 7参数K
        /// </summary>
        public double ScaleFactorValue
        {
            get { return scaleFactor; }
            set { scaleFactor = value; }
        }
        /// <summary>
        /// T3C改造
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator ==( ZHDLGOOneStepSeven par1 , ZHDLGOOneStepSeven par2 )
        {
             // Only the thirteen parameters are compared, so two values with the same numbers are
             // equal whatever their IsEncrypted and EncryptionPWD. Double == is exact: a NaN field
             // makes a value unequal even to itself, and numbers that differ only by rounding
             // compare unequal.
             return ( ( par1.originX == par2.originX ) && ( par1.originY == par2.originY ) && ( par1.originZ == par2.originZ ) && ( par1.shiftX == par2.shiftX ) && ( par1.shiftY == par2.shiftY ) && ( par1.shiftZ == par2.shiftZ ) && ( par1.rotationX == par2.rotationX ) && ( par1.rotationXDeviation == par2.rotationXDeviation ) && ( par1.rotationY == par2.rotationY ) && ( par1.rotationYDeviation == par2.rotationYDeviation ) && ( par1.rotationZ == par2.rotationZ ) && ( par1.rotationZDeviation == par2.rotationZDeviation ) && ( par1.scaleFactor == par2.scaleFactor ) );
        }
        /// <summary>
        /// T3C改造
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator !=( ZHDLGOOneStepSeven par1 , ZHDLGOOneStepSeven par2 )
        {
             // Defined through == so that the two operators always agree.
             return !( par1 == par2 );
        }
        /// <summary>
        /// T3C改造
        /// </summary>
        /// <returns></returns>
        public ZHDLGOOneStepSeven Clone()
        {
            // Copies every field, including the encryption flag and password, into a new value.
            // Since all fields are doubles and an int, the result is the same as plain struct
            // assignment.
            ZHDLGOOneStepSeven oneStepSeven1 = new ZHDLGOOneStepSeven();
             oneStepSeven1.originX = this.originX;
             oneStepSeven1.originY = this.originY;
             oneStepSeven1.originZ = this.originZ;
             oneStepSeven1.shiftX = this.shiftX;
             oneStepSeven1.shiftY = this.shiftY;
             oneStepSeven1.shiftZ = this.shiftZ;
             oneStepSeven1.rotationX = this.rotationX;
             oneStepSeven1.rotationXDeviation = this.rotationXDeviation;
             oneStepSeven1.rotationY = this.rotationY;
             oneStepSeven1.rotationYDeviation = this.rotationYDeviation;
             oneStepSeven1.rotationZ = this.rotationZ;
             oneStepSeven1.rotationZDeviation = this.rotationZDeviation;
             oneStepSeven1.scaleFactor = this.scaleFactor;
             oneStepSeven1.IsEncrypted = this.IsEncrypted;
             oneStepSeven1.EncryptionPWD = this.EncryptionPWD;
             return oneStepSeven1;
        }
        /// <summary>
        /// T3C旧数据兼容
        /// </summary>
        /// <param name="pwd">T3C 改造</param>
        public void Encrypt(double pwd)
        {
             // Encryption overwrites the parameters in place. The flag becomes 1 and EncryptionPWD
             // is set to 0, so the password is not kept in the struct, and Decrypt must be given
             // the same pwd.
             this.IsEncrypted = 1;
             this.EncryptionPWD = 0;
             // Each field has the previous, already-updated field plus pwd added to it, starting
             // from the old scaleFactor. A change in any earlier value therefore spreads to every
             // later one. With pwd 1, originX 2 and scaleFactor 1, originX becomes 2 + 1 + 1 = 4,
             // and originY then gains 4 + 1.
             this.originX += this.scaleFactor + pwd;
             this.originY += this.originX + pwd;
             this.originZ += this.originY + pwd;
             this.shiftX += this.originZ + pwd;
             this.shiftY += this.shiftX + pwd;
             this.shiftZ += this.shiftY + pwd;
             this.rotationX += this.shiftZ + pwd;
             this.rotationXDeviation += this.rotationX + pwd;
             this.rotationY += this.rotationXDeviation + pwd;
             this.rotationYDeviation += this.rotationY + pwd;
             this.rotationZ += this.rotationYDeviation + pwd;
             this.rotationZDeviation += this.rotationZ + pwd;
             // scaleFactor receives rotationZDeviation + pwd three times, and rotationZDeviation
             // does not change between these steps. Decrypt removes the same amount three times
             // first, which restores the old scaleFactor that originX's step was based on.
             this.scaleFactor += this.rotationZDeviation + pwd;
             this.scaleFactor += this.rotationZDeviation + pwd;
             this.scaleFactor += this.rotationZDeviation + pwd;
        }
        /// <summary>
        /// T3C 旧数据兼容
        /// </summary>
        /// <param name="pwd"></param>
        public void Decrypt(double pwd)
        {
             // Undoes Encrypt one step at a time in reverse order. Each subtraction uses a
             // neighbouring field while that field still holds its encrypted value, so this order
             // must mirror Encrypt exactly for the values to be recovered. EncryptionPWD is left
             // unchanged. Nothing checks IsEncrypted first, so decrypting plain data, or using a
             // different pwd, just yields other numbers.
             this.IsEncrypted = 0;
             // Removing the three additions first gives back the original scaleFactor, which the
             // last step needs in order to recover originX.
             this.scaleFactor -= this.rotationZDeviation + pwd;
             this.scaleFactor -= this.rotationZDeviation + pwd;
             this.scaleFactor -= this.rotationZDeviation + pwd;
             this.rotationZDeviation -= this.rotationZ + pwd;
             this.rotationZ -= this.rotationYDeviation + pwd;
             this.rotationYDeviation -= this.rotationY + pwd;
             this.rotationY -= this.rotationXDeviation + pwd;
             this.rotationXDeviation -= this.rotationX + pwd;
             this.rotationX -= this.shiftZ + pwd;
             this.shiftZ -= this.shiftY + pwd;
             this.shiftY -= this.shiftX + pwd;
             this.shiftX -= this.originZ + pwd;
             this.originZ -= this.originY + pwd;
             this.originY -= this.originX + pwd;
             // Uses the now-restored scaleFactor, the exact value Encrypt added to originX in its
             // first step.
             this.originX -= this.scaleFactor + pwd;
        }
    }
    /// <summary>
    /// 旧数据结构兼容类――四参数
    /// </summary>
    public struct QUADATIAFourPar
    {
        /// <summary>
        /// 是否加密
        /// </summary>
        public int IsEncrypted;
        /// <summary>
        /// 根据加密数据的密码
        /// </summary>
        public double EncryptionPWD;

        /// <summary>
        /// 四参数DX
        /// </summary>
        private double  shiftX;
        /// <summary>
        /// 四参数DY
        /// </summary>
        private double shiftY;
        /// <summary>
        /// 四参数T
        /// </summary>
        private double rotation;
        /// <summary>
        /// 四参数szT
        /// </summary>
        private string transformName;
        /// <summary>
        /// 四参数K
        /// </summary>
        private double scaleFactor;

        /// <summary>
        /// T3C 旧数据兼容
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="rw"></param>
        /// <param name="nVersion"></param>
        /// <param name="bStore"></param>
        public void DataTextOut( StreamWriter sw , StreamReader rw , int nVersion , bool bStore )
        {
             // Stores the same single GetString line as the seven-parameter struct. transformName
             // is never written or read directly. When it is set, GetString writes its parsed
             // angle in the rotation slot, so after a reload that angle arrives in rotation.
             string str1;
             if ( bStore )
             {
                 sw.WriteLine(this.GetString());
                 return;
             }
             // When reading, the parameter line and then the encryption line are consumed, and
             // only for version 5 and later.
             if ( nVersion >= 5 )
             {
                 // Both lines must be present: a null from ReadLine at end of stream makes the
                 // Length check throw.
                 str1 = rw.ReadLine();
                 // A blank or one-character line zeroes the four numeric parameters; transformName
                 // keeps whatever it held.
                 if ( str1.Length <= 1 )
                 {
                     this.shiftX = 0;
                     this.shiftY = 0;
                     this.rotation = 0;
                     this.scaleFactor = 0;
                 }
                 else
                 {
                     int nIndex = 0;
                     // Values are taken in GetString's order: shift X, shift Y, the rotation slot,
                     // then scale.
                     this.shiftX = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                     this.shiftY = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                     this.rotation = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                     this.scaleFactor = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                 }
                 str1 = rw.ReadLine();
                 // Same encryption line format as the seven-parameter struct: the integer flag,
                 // then the password.
                 if ( str1.Length <= 1 )
                 {
                     this.IsEncrypted = 0;
                     this.EncryptionPWD = 0;
                 }
                 else
                 {
                     int nIndex = 0;
                     this.IsEncrypted = System.Convert.ToInt32(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                     this.EncryptionPWD = System.Convert.ToDouble(QUADATIABasic.ConvertorString.GetWord( ref str1 , ref nIndex ));
                 }
             }
        }
        /// <summary>
        /// 旧数据加密
        /// </summary>
        /// <param name="pwd"></param>
        public void Encrypt(double pwd)
        {
             // Same chaining scheme as the seven-parameter Encrypt, applied to four values, with
             // scaleFactor receiving rotation + pwd twice. Example with pwd 1, shiftX 2, shiftY 3,
             // rotation 0.5 and scaleFactor 1: shiftX becomes 4, shiftY 8, rotation 9.5, and
             // scaleFactor 11.5 then 22. transformName is untouched, so when it is set, GetString
             // still writes the parsed angle rather than the encrypted rotation.
             this.IsEncrypted = 1;
             this.EncryptionPWD = 0;
             this.shiftX += this.scaleFactor + pwd;
             this.shiftY += this.shiftX + pwd;
             this.rotation += this.shiftY + pwd;
             this.scaleFactor += this.rotation + pwd;
             this.scaleFactor += this.rotation + pwd;
        }
        /// <summary>
        /// 旧数据解密
        /// </summary>
        /// <param name="pwd"></param>
        public void Decrypt(double pwd)
        {
             // Reverses Encrypt. Using the numbers above: scaleFactor 22 - 10.5 = 11.5, then 1;
             // rotation 9.5 - 9 = 0.5; shiftY 8 - 5 = 3; shiftX 4 - 2 = 2.
             this.IsEncrypted = 0;
             this.scaleFactor -= this.rotation + pwd;
             this.scaleFactor -= this.rotation + pwd;
             this.rotation -= this.shiftY + pwd;
             this.shiftY -= this.shiftX + pwd;
             this.shiftX -= this.scaleFactor + pwd;
        }
        /// <summary>
        /// 返回类的数据 转换为字符窜
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
            // A transformName that is null or at most one character counts as absent, and the
            // numeric rotation is written. Otherwise the angle parsed from transformName fills the
            // third slot, and the rotation field is not consulted.
            if ( transformName == null || transformName.Length <= 1 )
            {
                return shiftX.ToString() + "; " + shiftY.ToString() + "; " + rotation.ToString() + "; " + scaleFactor.ToString() + "; ";
            }
            else
            {
                double Angle;
                bool bCom = QUADATIABasic.TypeConvertor.DMSStringPraseToAngle(transformName, out Angle);
                return shiftX.ToString() + "; " + shiftY.ToString() + "; " + Angle.ToString() + "; " + scaleFactor.ToString() + "; ";
            }
        }
        /// <summary>
        /// 四参数DX
        /// </summary>
        public double ShiftX
        {
            get { return shiftX; }
            set { shiftX = value; }
        }
        /// <summary>
        /// 四参数DY
        /// </summary>
        public double ShiftY
        {
            get { return shiftY; }
            set { shiftY = value; }
        }
        /// <summary>
        /// 四参数T
        /// </summary>
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        /// <summary>
        /// 四参数szT
        /// </summary>
        public string TransformName
        {
            get { return transformName; }
            set { transformName = value; }
        }
        /// <summary>
        /// 四参数K
        /// </summary>
        public double ScaleFactorValue
        {
            get { return scaleFactor; }
            set { scaleFactor = value; }
        }
        /// <summary>
        /// T3C 旧数据兼容
        /// </summary>
        /// <returns></returns>
        public QUADATIAFourPar Clone()
        {
            // Copies all seven fields. transformName is a string, so sharing the reference is
            // enough because strings are immutable.
            QUADATIAFourPar par1 = new QUADATIAFourPar();
             par1.shiftX = this.shiftX;
             par1.shiftY = this.shiftY;
             par1.rotation = this.rotation;
             par1.transformName = this.transformName;
             par1.scaleFactor = this.scaleFactor;
             par1.IsEncrypted = this.IsEncrypted;
             par1.EncryptionPWD = this.EncryptionPWD;
            return par1;
        }
        /// <summary>
        /// T3C 旧数据兼容
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator ==( QUADATIAFourPar par1 , QUADATIAFourPar par2 )
        {
             // IsEncrypted and EncryptionPWD are ignored. transformName is compared with string
             // ==, which compares contents and treats two nulls as equal. A null name and an empty
             // name still differ, even though GetString treats both the same way.
             return ( ( par1.shiftX == par2.shiftX ) && ( par1.shiftY == par2.shiftY ) && ( par1.rotation == par2.rotation ) && ( par1.transformName == par2.transformName ) && ( par1.scaleFactor == par2.scaleFactor ) );
        }
        /// <summary>
        /// T3C 旧数据兼容
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator !=( QUADATIAFourPar par1 , QUADATIAFourPar par2 )
        {
             return !( par1 == par2 );
        }
    }
    /// <summary>
    /// 旧数据结构兼容类――TGO四参数
    /// </summary>
    public struct ZHDTGOFourPar
    {
        /// <summary>
        /// T3C旧数据兼容 四参数DX
        /// </summary>
        private double shiftX;
        /// <summary>
        /// T3C旧数据兼容 四参数DY
        /// </summary>
        private double shiftY;
        /// <summary>
        /// T3C旧数据兼容 四参数T
        /// </summary>
        private double rotation;
        /// <summary>
        ///  T3C旧数据兼容 四参数szT
        /// </summary>
        private string transformName;
        /// <summary>
        /// T3C旧数据兼容 四参数K
        /// </summary>
        private double scaleFactor;
        /// <summary>
        /// T3C旧数据兼容 四参数X0
        /// </summary>
        private double originX;
        /// <summary>
        /// T3C旧数据兼容 四参数Y0
        /// </summary>
        private double originY;
      
        /// <summary>
        /// T3C旧数据兼容 恢复数据 
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="rw"></param>
        /// <param name="nVersion"></param>
        /// <param name="bStore"></param>
        public void DataTextOut( StreamWriter sw , StreamReader rw , int nVersion , bool bStore )
        {
            // Only the store path exists. With bStore false the method returns without reading rw,
            // whatever nVersion is, leaving every field unchanged.
            if( bStore )
            {             
                sw.WriteLine(this.GetString());
                return ;
            }
        }
        /// <summary>
        /// T3C旧数据兼容 导出数据
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
             // Same rule as the plain four-parameter GetString, with origin X and Y appended, for
             // six values. For example, shifts 10 and 20, rotation 0.5, scale 1 and origins 100
             // and 200, with no name, give "10; 20; 0.5; 1; 100; 200; ".
             if ( transformName == null || transformName.Length <= 1 )
             {
                 return shiftX.ToString() + "; " + shiftY.ToString() + "; " + rotation.ToString() + "; " + scaleFactor.ToString() + "; " + originX.ToString() + "; " + originY.ToString() + "; ";
             }
             else
             {
                 double Angle;
             bool bCom = QUADATIABasic.TypeConvertor.DMSStringPraseToAngle(transformName, out Angle);
                 return shiftX.ToString() + "; " + shiftY.ToString() + "; " + Angle.ToString() + "; " + scaleFactor.ToString() + "; " + originX.ToString() + "; " + originY.ToString() + "; ";
             }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数DX
        /// </summary>
        public double ShiftX
        {
            get { return shiftX; }
            set { shiftX = value; }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数DY
        /// </summary>
        public double ShiftY
        {
            get { return shiftY; }
            set { shiftY = value; }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数T
        /// </summary>
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数szT
        /// </summary>
        public string TransformName
        {
            get { return transformName; }
            set { transformName = value; }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数K
        /// </summary>
        public double ScaleFactorValue
        {
            get { return scaleFactor; }
            set { scaleFactor = value; }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数X0
        /// </summary>
        public double OriginX
        {
            get { return originX; }
            set { originX = value; }
        }
        /// <summary>
        /// T3C旧数据兼容 四参数Y0
        /// </summary>
        public double OriginY
        {
            get { return originY; }
            set { originY = value; }
        }
        /// <summary>
        /// 旋转角以文本给出时，按文本更新旋转角（与 GetString 相同）
        /// </summary>
        public void UpdateUVW(QUADATIADatumPar par)
        {
            // rotation is passed as the out target. Whenever a name of two or more characters is
            // present and the call returns, rotation is overwritten with whatever value the parser
            // assigns. With no usable name, rotation keeps its value.
            if (transformName != null && transformName.Length > 1)
                QUADATIABasic.TypeConvertor.DMSStringPraseToAngle(transformName, out rotation);
        }
        /// <summary>
        /// T3C旧数据兼容 复制一个新的数据
        /// </summary>
        /// <returns></returns>
        public ZHDTGOFourPar Clone()
        {
            // Copies all seven fields; this struct has no encryption state to carry over.
            ZHDTGOFourPar par1 = new ZHDTGOFourPar();
             par1.shiftX = this.shiftX;
             par1.shiftY = this.shiftY;
             par1.rotation = this.rotation;
             par1.scaleFactor = this.scaleFactor;
             par1.transformName = this.transformName;
             par1.originX = this.originX;
             par1.originY = this.originY;
            return par1;
        }
        /// <summary>
        /// T3C旧数据兼容 两个数据是否相同
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator ==( ZHDTGOFourPar par1 , ZHDTGOFourPar par2 )
        {
            // All seven fields must match exactly: the doubles by ==, and the name by string
            // contents, with two nulls counting as equal.
            return ( ( ( ( ( par1.shiftX == par2.shiftX ) && ( par1.shiftY == par2.shiftY ) ) && ( par1.rotation == par2.rotation ) ) && ( ( par1.transformName == par2.transformName ) && ( par1.scaleFactor == par2.scaleFactor ) ) ) && ( ( par1.originX == par2.originX ) && ( par1.originY == par2.originY ) ) );
        }
        /// <summary>
        /// T3C旧数据兼容 两个数据是否不同
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator !=( ZHDTGOFourPar par1 , ZHDTGOFourPar par2 )
        {
            return !( par1 == par2 );
        }
    }
    /// <summary>
    /// 旧数据结构兼容类――自由坐标系
    /// </summary>
    public struct QUADATIAFreeFourPar
    {
        /// <summary>
        /// 自由坐标系DX
        /// </summary>
        private double shiftX;
        /// <summary>
        /// 自由坐标系DY
        /// </summary>
        private double shiftY;
        /// <summary>
        /// 自由坐标系T
        /// </summary>
        private double rotation;
        /// <summary>
        /// 自由坐标系szT
        /// </summary>
        private string transformName;
        /// <summary>
        /// 自由坐标系K
        /// </summary>
        private double scaleFactor;
        /// <summary>
        /// 自由坐标系X0
        /// </summary>
        private double originX;
        /// <summary>
        /// 自由坐标系Y0
        /// </summary>
        private double originY;

        /// <summary>
        /// T3C 自由坐标转旧数据兼容（读取）
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="rw"></param>
        /// <param name="nVersion"></param>
        /// <param name="bStore"></param>
        public void DataTextOut( StreamWriter sw , StreamReader rw , int nVersion , bool bStore )
        {
             // As in the TGO struct, reading is not handled. With bStore false nothing is consumed
             // from rw, and the fields stay as they are.
             if ( bStore )
             {
                 sw.WriteLine(this.GetString());
                 return;
             }
        }
        /// <summary>
        /// T3C 自由坐标转旧数据兼容（导出）
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
             // Uses the same six-value layout as the TGO four-parameter struct: the shifts, the
             // rotation slot (the parsed angle when a name of two or more characters is set), the
             // scale, then origin X and Y.
             if ( transformName == null || transformName.Length <= 1 )
             {
                 return shiftX.ToString() + "; " + shiftY.ToString() + "; " + rotation.ToString() + "; " + scaleFactor.ToString() + "; " + originX.ToString() + "; " + originY.ToString() + "; ";
             }
             else
             {
                 double Angle;
             // Angle is the out result of parsing transformName, and it takes the place of the
             // rotation field in the line.
             bool bCom = QUADATIABasic.TypeConvertor.DMSStringPraseToAngle(transformName, out Angle);
                 return shiftX.ToString() + "; " + shiftY.ToString() + "; " + Angle.ToString() + "; " + scaleFactor.ToString() + "; " + originX.ToString() + "; " + originY.ToString() + "; ";
             }
        }
        /// <summary>
        /// 自由坐标系DX
        /// </summary>
        public double ShiftX
        {
            get { return shiftX; }
            set { shiftX = value; }
        }
        /// <summary>
        /// 自由坐标系DY
        /// </summary>
        public double ShiftY
        {
            get { return shiftY; }
            set { shiftY = value; }
        }
        /// <summary>
        /// 自由坐标系T
        /// </summary>
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        /// <summary>
        /// 自由坐标系szT
        /// </summary>
        public string TransformName
        {
            get { return transformName; }
            set { transformName = value; }
        }
        /// <summary>
        /// 自由坐标系K
        /// </summary>
        public double ScaleFactorValue
        {
            get { return scaleFactor; }
            set { scaleFactor = value; }
        }
        /// <summary>
        /// 自由坐标系X0
        /// </summary>
        public double OriginX
        {
            get { return originX; }
            set { originX = value; }
        }
        /// <summary>
        /// 自由坐标系Y0
        /// </summary>
        public double OriginY
        {
            get { return originY; }
            set { originY = value; }
        }
        /// <summary>
        /// T3C 自由坐标转旧数据兼容（复制一个参数）
        /// </summary>
        /// <returns></returns>
        public QUADATIAFreeFourPar Clone()
        {
            // Field-by-field copy of all seven fields, giving the same result as struct
            // assignment.
            QUADATIAFreeFourPar par1 = new QUADATIAFreeFourPar();
             par1.shiftX = this.shiftX;
             par1.shiftY = this.shiftY;
             par1.rotation = this.rotation;
             par1.scaleFactor = this.scaleFactor;
             par1.transformName = this.transformName;
             par1.originX = this.originX;
             par1.originY = this.originY;
            return par1;
        }
        /// <summary>
        /// T3C 自由坐标转旧数据兼容（判断两个是否相等）
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator ==( QUADATIAFreeFourPar par1 , QUADATIAFreeFourPar par2 )
        {
            // Equal only when all seven fields match exactly, with the name compared by contents.
            return ( ( ( ( ( par1.shiftX == par2.shiftX ) && ( par1.shiftY == par2.shiftY ) ) && ( par1.rotation == par2.rotation ) ) && ( ( par1.transformName == par2.transformName ) && ( par1.scaleFactor == par2.scaleFactor ) ) ) && ( ( par1.originX == par2.originX ) && ( par1.originY == par2.originY ) ) );
        }
        /// <summary>
        /// T3C 自由坐标转旧数据兼容（判断两个是否不等）
        /// </summary>
        /// <param name="par1"></param>
        /// <param name="par2"></param>
        /// <returns></returns>
        public static bool operator !=( QUADATIAFreeFourPar par1 , QUADATIAFreeFourPar par2 )
        {
            return !( par1 == par2 );
        }
    }
}
