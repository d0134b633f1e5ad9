/*
 * Holds an integer that is stepped up and down by Fraction within Min and Max, plus a preserved
 * copy used for confirm and cancel. When Limited is set, Up and Down stop at the bounds; otherwise
 * they wrap to the opposite bound. OK copies Value into PreservedValue, and Cancel restores Value
 * from it.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class UpDownValue : IUpDownValue
    {
        /// <summary>
        /// Value committed by OK and restored by Cancel. Setting PreservedValue also sets Value
        /// directly, bypassing the clamp.
        /// </summary>
        int _PreservedValue;
        int _Value;
        int _Fraction;
        int _Min;
        int _Max;
        bool _IsLimited;

        /// <summary>
        /// With everything at zero, the Value setter clamps into [0, 0] until Min and Max are
        /// changed.
        /// </summary>
        public UpDownValue() : this(0, 0, 0, 0) { }

        /// <param name="preserved">The preserved.</param>
        /// <param name="fraction">The fraction.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        public UpDownValue(int preserved, int fraction, int min, int max)
        {
            this._PreservedValue = preserved;
            this._Value = preserved;
            this._Max = max;
            this._Min = min;
            this._Fraction = fraction;
            this._IsLimited = false;
        }

        public int PreservedValue 
        {
            get
            {
                return this._PreservedValue;
            }
            set
            {
                this._PreservedValue = value;
                this._Value = value;
            }
        }

        public int Fraction
        {
            get
            {
                return this._Fraction;
            }
            set
            {
                this._Fraction = value;
            }
        }


        public int Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                // In both modes the setter clamps into [Min, Max]; Limited only changes how Up and
                // Down treat the bounds.
                if (this._IsLimited)
                {
                    if (value > this._Max)
                    {
                        this._Value = this._Max;
                        return;
                    }
                    
                    if (value < this._Min)
                    {
                        this._Value = this._Min;
                        return;
                    }
                    
                    this._Value = value;
                }
                else
                {
                    this._Value = value;
                    this._Value = Math.Max(value, this._Min);
                    this._Value = Math.Min(this._Value, this._Max);
                }
            }
        }


        public int Min
        {
            get
            {
                return this._Min;
            }
            set
            {
                this._Min = value;
            }
        }
        

        public int Max
        {
            get
            {
                return this._Max;
            }
            set
            {
                this._Max = value;
            }
        }


        public void Down()
        {
            int val = this._Value - this._Fraction;
            if (this._IsLimited)
            {
                // In limited mode, a step that would go below Min is ignored and Value stays put.
                if (val >= this.Min) this._Value = val;
            }
            else
            {
                // Wraps to Max instead of carrying the remainder. With Min 0, Max 350, Fraction 10
                // and Value 5, the result is 350, not 345.
                this._Value = (val < this.Min ? this._Max : val);
            }
        }


        public void Up()
        {
            int val = this._Value + this._Fraction;
            if (this._IsLimited)
            {
                // In limited mode, a step past Max is ignored.
                if (val <= this.Max) this._Value = val;
            }
            else
            {
                // Wraps to Min. With Max 350 and Fraction 10, Value 345 goes to 0, not 5.
                this._Value = (val > this.Max ? this._Min : val);
            }
        }


        public void Cancel()
        {
            this._Value = this._PreservedValue;
        }


        public void OK()
        {
            this._PreservedValue = this._Value;
        }


        public bool Limited
        {
            get
            {
                return this._IsLimited;
            }
            set
            {
                this._IsLimited = value;
            }
        }
    }
}
