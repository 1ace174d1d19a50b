/*
 * Holds state for up to six external axes E1–E6: a tolerance value, a type code and a flag saying
 * whether the axis exists. It also keeps the axis count and the 1-based active index, where 0
 * means none.
 */
using System;

namespace BelneVel.CheckingPosCorrection
{
    public class KRL_PosCorrStruc
    {
        public KRL_PosCorrStruc(double E1, double E2, double E3, double E4, double E5, double E6, int E1Type, int E2Type, int E3Type, int E4Type, int E5Type, int E6Type, bool[] ArrayExtAxFlag)
        {
            this.E1 = E1;
            this.E2 = E2;
            this.E3 = E3;
            this.E4 = E4;
            this.E5 = E5;
            this.E6 = E6;
            this.E1Type = E1Type;
            this.E2Type = E2Type;
            this.E3Type = E3Type;
            this.E4Type = E4Type;
            this.E5Type = E5Type;
            this.E6Type = E6Type;

            // Copies the flags into this object's own six-element array, so later changes to the
            // caller's array don't reach it. An array longer than six makes Array.Copy throw.
            Array.Copy(ArrayExtAxFlag, this.ArrayExtAxFlag, ArrayExtAxFlag.Length);
        }

        /// <summary>
        /// Defaults: every value 0, every type code 1, no axis flagged.
        /// </summary>
        public KRL_PosCorrStruc()
            : this(0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, new bool[6])
        {
        }

        private int extAxisNum = 0;
        private int activeExtAxElement = 0;

        private bool checkBoxState = false;
        private double cartTolState = 0;
        private double rotAngleState = 0;

        public double E1;
        public double E2;
        public double E3;
        public double E4;
        public double E5;
        public double E6;

        public int E1Type;
        public int E2Type;
        public int E3Type;
        public int E4Type;
        public int E5Type;
        public int E6Type;

        /// <summary>
        /// Slot i stands for axis E(i+1).
        /// </summary>
        public bool[] ArrayExtAxFlag = new bool[6];

        public int ExtAxisNum
        {
            get { return extAxisNum; }
            set { extAxisNum = value; }
        }

        public int ActiveExtAxElement
        {
            get { return activeExtAxElement; }
            set { activeExtAxElement = value; }
        }

        public bool CheckBoxState
        {
            get { return checkBoxState; }
            set
            {
                // The equality check only guards an assignment, so each of these setters acts as a
                // plain store.
                if (checkBoxState != value) checkBoxState = value;
            }
        }

        public double CartTolState
        {
            get { return cartTolState; }
            set
            {
                if (cartTolState != value) cartTolState = value;
            }
        }

        public double RotAngleState
        {
            get { return rotAngleState; }
            set
            {
                if (rotAngleState != value) rotAngleState = value;
            }
        }
    }
}
