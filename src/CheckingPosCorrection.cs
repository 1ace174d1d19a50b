/*
 * Edits a set of robot KRL variables through a checkbox, three value controls and three
 * parameter-bar keys: UM_TOUCHUP, CARTESIAN_TOL, ROTATION_ANGLE and EXTAX_TOL[1..6]. OnConnection
 * loads the value ranges from a serialized Config and creates the parameter keys. Each time the
 * panel becomes visible, the Adjustment_ methods read the current variables, detect which external
 * axes E1–E6 are defined, and lock or unlock editing by user mode. Only one external axis is shown
 * at a time, so CorrectionValues keeps all six values and the active index, and every switch or
 * step copies the control's value back into it first. OnApply writes everything back to the
 * variables and then saves Config.
 */
using BelneVel.CheckingPosCorrection.Controls;
using BelneVel.CheckingPosCorrection.XML;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Variables;
using BelneVel.KRLDom;
using BelneVel.PlugIn;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.CheckingPosCorrection
{
    [PlugInPlacementAttribute(DispPlacement.Switchable1, DisplayMode = DispMode.Default, CommandBarMode = CmdBarMode.ParameterBar)]
    public class CheckingPosCorrection : PlugInBase
    {
        /// <summary>
        /// Range limits for the three value controls. OnConnection replaces it with the
        /// deserialized copy, or with a fresh default if reading fails, and OnApply writes it back.
        /// </summary>
        private Config config = new Config();

        /// <summary>
        /// Robot service obtained in OnConnection. Its KRLVariables become the shared KRL.Variables
        /// used by every read and write in this class.
        /// </summary>
        private IRobot robot;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set true by Adjustment_Appearance the first time the panel is shown, and never cleared
        /// in this class.
        /// </summary>
        public bool pluginVisible;

        public bool entriesChanged = false;

        public int AxisType;

        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// realExtAxis edits the active external axis only. Its value is kept in step with the
        /// CorrectionValues slot chosen by ActiveExtAxElement.
        /// </summary>
        private BelneVel.CheckingPosCorrection.Controls.UserControl1 realRotAngle;
        private BelneVel.CheckingPosCorrection.Controls.UserControl1 realCartTol;
        private BelneVel.CheckingPosCorrection.Controls.UserControl1 realExtAxis;

        public static IKRLVariables Variables;

        /// <summary>
        /// Reads Config for this plug-in in OnConnection and writes it in OnApply.
        /// </summary>
        private UserConfigSerializer userConfigSerializer = new UserConfigSerializer();

        /// <summary>
        /// Per-axis store for the six external-axis values, their type codes and which axes exist.
        /// It is needed because realExtAxis shows only one axis at a time.
        /// </summary>
        private KRL_PosCorrStruc CorrectionValues = new KRL_PosCorrStruc();

        public CheckingPosCorrection(DispMode DispMode, CmdBarMode CommandBarMode):
            base(DispMode, CommandBarMode)
        {
            InitializeComponent();

            InitSoftKeys();
        }

        private void InitSoftKeys()
        {
            // Binds softkey ids 1 and 2 from the Softkey enum to OnCheck and OnExAxSwitch.
            SetCommandMap(new CommandMap());
            thisPlugIn.Commands.AddRange(new CommandItem[]{
                new CommandItem((short)Softkey.CheckOnOff, new CommandItem.CommandDelegate(OnCheck)),
                new CommandItem((short)Softkey.ExAxSwitch, new CommandItem.CommandDelegate(OnExAxSwitch))});
        }

        private enum Softkey : int { CheckOnOff = 1, ExAxSwitch = 2 }

        #region Dispose

        /// <summary> 
        /// Clean up all used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        public void OnCheck(object[] args)
        {
            // Toggles only while the checkbox is enabled. Adjustment_Appearance disables it in
            // user modes below 20, so there the softkey has no effect.
            if (checkBox1.Enabled) checkBox1.Checked = !checkBox1.Checked;
        }

        public void OnExAxSwitch(object[] args)
        {
            // Saves the edited value into the current axis slot before switching; otherwise the
            // edit would be lost when the control is reloaded for the next axis.
            UpdateExAxCorrectionValue(CorrectionValues.ActiveExtAxElement);

            // Advances the 1-based index, wrapping from 6 back to 1.
            if (CorrectionValues.ActiveExtAxElement < CorrectionValues.ArrayExtAxFlag.Length)
            {
                CorrectionValues.ActiveExtAxElement++;
            }
            else
            {
                CorrectionValues.ActiveExtAxElement = 1;
            }

            // Skips axes whose flag is false. Example: only E1 and E3 are defined and 3 is active.
            // The index steps to 4, then 5, then 6, wraps to 1 where the flag is set, and E1
            // becomes active.
            while (!CorrectionValues.ArrayExtAxFlag[CorrectionValues.ActiveExtAxElement - 1])
            {
                CorrectionValues.ActiveExtAxElement++;
                if (CorrectionValues.ActiveExtAxElement > CorrectionValues.ArrayExtAxFlag.Length)
                    CorrectionValues.ActiveExtAxElement = 1;
            }

            // Loads the new axis' stored value, name and unit into the control, then mirrors name
            // and value onto the third parameter key.
            UpdateExAxControl(CorrectionValues.ActiveExtAxElement);

            this.thisPlugInDisplay.ParamKeyBar[2].Text = realExtAxis.LabelDiscription;
            this.thisPlugInDisplay.ParamKeyBar[2].Value = realExtAxis.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Builds the layout. The 0–100 ranges set here hold only until OnConnection applies
        /// Config, and a click on the panel background focuses it through OnChildClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.realExtAxis = new BelneVel.CheckingPosCorrection.Controls.UserControl1();
            this.realRotAngle = new BelneVel.CheckingPosCorrection.Controls.UserControl1();
            this.realCartTol = new BelneVel.CheckingPosCorrection.Controls.UserControl1();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(24, 42);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(160, 16);
            this.checkBox1.TabIndex = 1;
            // 
            // realExtAxis
            // 
            this.realExtAxis.ImageIndex = 0;
            this.realExtAxis.LabelDiscription = "";
            this.realExtAxis.Location = new System.Drawing.Point(10, 230);
            this.realExtAxis.Max = 100D;
            this.realExtAxis.Min = 0D;
            this.realExtAxis.Name = "realExtAxis";
            this.realExtAxis.RealValue = 0D;
            this.realExtAxis.Size = new System.Drawing.Size(190, 70);
            this.realExtAxis.TabIndex = 4;
            this.realExtAxis.ValueChanged += new BelneVel.CheckingPosCorrection.Controls.ValueChangedDelegate(this.realExtAxis_ValueChanged);
            // 
            // realRotAngle
            // 
            this.realRotAngle.ImageIndex = 0;
            this.realRotAngle.LabelDiscription = "";
            this.realRotAngle.Location = new System.Drawing.Point(10, 155);
            this.realRotAngle.Max = 100D;
            this.realRotAngle.Min = 0D;
            this.realRotAngle.Name = "realRotAngle";
            this.realRotAngle.RealValue = 0D;
            this.realRotAngle.Size = new System.Drawing.Size(190, 70);
            this.realRotAngle.TabIndex = 3;
            this.realRotAngle.ValueChanged += new BelneVel.CheckingPosCorrection.Controls.ValueChangedDelegate(this.realRotAngle_ValueChanged);
            // 
            // realCartTol
            // 
            this.realCartTol.ImageIndex = 0;
            this.realCartTol.LabelDiscription = "";
            this.realCartTol.Location = new System.Drawing.Point(10, 80);
            this.realCartTol.Max = 100D;
            this.realCartTol.Min = 0D;
            this.realCartTol.Name = "realCartTol";
            this.realCartTol.RealValue = 0D;
            this.realCartTol.Size = new System.Drawing.Size(190, 70);
            this.realCartTol.TabIndex = 2;
            this.realCartTol.ValueChanged += new BelneVel.CheckingPosCorrection.Controls.ValueChangedDelegate(this.realCartTol_ValueChanged);
            // 
            // CheckingPosCorrection
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.realCartTol,
            this.realRotAngle,
            this.realExtAxis,
            this.checkBox1});
            this.Name = "CheckingPosCorrection";
            this.Size = new System.Drawing.Size(208, 328);
            this.Click += new System.EventHandler(this.OnChildClick);
            this.ResumeLayout(false);

        }

        protected override void OnAccept()
        {
            base.OnAccept();
        }

        protected override void OnApply()
        {
            // Pushes the values to the robot variables before Config is saved, then lets the base
            // class finish the apply.
            OnSaveSettings();

            userConfigSerializer.Serialize(this, config);
            
            base.OnApply();
        }

        protected override void OnCancel()
        {
            base.OnCancel();
        }

        public void OnSaveSettings()
        {
            // Nothing is written while realCartTol is disabled.
            if (realCartTol.Enabled)
            {                
                KRL.Variables["UM_TOUCHUP"].RawValue = checkBox1.Checked;
                string[] messageData = { ""};
                // Logs whether the limitation was switched on or off, alongside the variable
                // write.
                if (checkBox1.Checked)
                {
                    MessageHelper.WriteLog(Messages.LimitationEnabled, messageData);
                }
                else
                {
                    MessageHelper.WriteLog(Messages.LimitationDisabled, messageData);
                }
                KRL.Variables["CARTESIAN_TOL"].RawValue = realCartTol.RealValue;
                KRL.Variables["ROTATION_ANGLE"].RawValue = realRotAngle.RealValue;

                // External-axis tolerances are written only when at least one external axis was
                // counted.
                if (CorrectionValues.ExtAxisNum > 0)
                {
                    // Flushes the control's current value into its slot so the last edit is
                    // included.
                    UpdateExAxCorrectionValue(CorrectionValues.ActiveExtAxElement);

                    // Slot i maps to EXTAX_TOL[i+1] and value E(i+1). Robot entries for axes whose
                    // flag is false are left untouched.
                    for (int i = 0; i < CorrectionValues.ArrayExtAxFlag.Length; i++)
                    {
                        if (CorrectionValues.ArrayExtAxFlag[i])
                        {
                            switch (i)
                            {
                                case 0:
                                    KRL.Variables["EXTAX_TOL[1]"].RawValue = CorrectionValues.E1;
                                    break;
                                case 1:
                                    KRL.Variables["EXTAX_TOL[2]"].RawValue = CorrectionValues.E2;
                                    break;
                                case 2:
                                    KRL.Variables["EXTAX_TOL[3]"].RawValue = CorrectionValues.E3;
                                    break;
                                case 3:
                                    KRL.Variables["EXTAX_TOL[4]"].RawValue = CorrectionValues.E4;
                                    break;
                                case 4:
                                    KRL.Variables["EXTAX_TOL[5]"].RawValue = CorrectionValues.E5;
                                    break;
                                case 5:
                                    KRL.Variables["EXTAX_TOL[6]"].RawValue = CorrectionValues.E6;
                                    break;

                            }
                        }
                    }
                }
            }
        }
        
        protected override void OnConnection()
        {
            base.OnConnection();
            robot = (IRobot)krcModel.GetService(typeof(IRobot));
            try
            {
                // Any exception from deserialization falls back to a default Config.
                config = (Config)userConfigSerializer.Deserialize(this, typeof(Config));
            }
            catch
            {
                config = new Config();
            }
            // Applies the configured ranges. The increment handlers stop stepping at these bounds.
            realCartTol.Min = config.MinValCartDist;
            realCartTol.Max = config.MaxValCartDist;
            realRotAngle.Min = config.MinValRotAngle;
            realRotAngle.Max = config.MaxValRotAngle;
            realExtAxis.Min = config.MinValExtAxis;
            realExtAxis.Max = config.MaxValExtAxis;
            // Publishes the robot's variables and the model to the static helpers the other
            // methods use.
            KRL.Variables = robot.KRLVariables;
            MessageHelper.krcModel = krcModel;

            // Creates the three parameter keys: 0 for Cartesian distance, 1 for rotation angle, 2
            // for the external axis. The Adjustment_ methods and increment handlers write their
            // Text and Value, so they depend on this having run.
            thisPlugInDisplay.ParamKeyBar[0] = new ParamKeyButton();
            thisPlugInDisplay.ParamKeyBar[0].Increment += new IncrementEventHandler(this.OnIncParam0);

            thisPlugInDisplay.ParamKeyBar[1] = new ParamKeyButton();
            thisPlugInDisplay.ParamKeyBar[1].Increment += new IncrementEventHandler(this.OnIncParam1);

            thisPlugInDisplay.ParamKeyBar[2] = new ParamKeyButton();
            thisPlugInDisplay.ParamKeyBar[2].Increment += new IncrementEventHandler(this.OnIncParam2);
        }

        protected override void OnDisconnection()
        {
            base.OnDisconnection();
        }

        public override void Show(object[] parameter)
        {
            base.Show(parameter);
        }

        private void OnIncParam0(object sender, IncrementEventArgs args)
        {
            // Steps 0.1 per press, only while the text box is enabled. The bound is checked before
            // the step is taken, and the key shows one decimal with invariant formatting.
            if (realCartTol.EnabledTextBox)
            {
                if (args.Plus)
                {
                    if (realCartTol.RealValue < realCartTol.Max)
                    {
                        realCartTol.RealValue += 0.1;
                    }
                }
                else
                {
                    if (realCartTol.RealValue > realCartTol.Min)
                    {
                        realCartTol.RealValue -= 0.1;
                    }
                }
                this.thisPlugInDisplay.ParamKeyBar[0].Value = realCartTol.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
        }

        private void OnIncParam1(object sender, IncrementEventArgs args)
        {
            // Same stepping as OnIncParam0, applied to the rotation angle.
            if (realRotAngle.EnabledTextBox)
            {
                if (args.Plus)
                {
                    if (realRotAngle.RealValue < realRotAngle.Max)
                    {
                        realRotAngle.RealValue += 0.1;
                    }
                }
                else
                {
                    if (realRotAngle.RealValue > realRotAngle.Min)
                    {
                        realRotAngle.RealValue -= 0.1;
                    }
                }
                this.thisPlugInDisplay.ParamKeyBar[1].Value = realRotAngle.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
        }

        private void OnIncParam2(object sender, IncrementEventArgs args)
        {
            // Also requires the control to be visible; Adjustment_ExtAxis hides it when no
            // external axis is defined.
            if (realExtAxis.EnabledTextBox && realExtAxis.Visible)
            {
                if (args.Plus)
                {
                    if (realExtAxis.RealValue < realExtAxis.Max)
                    {
                        realExtAxis.RealValue += 0.1;
                        this.thisPlugInDisplay.ParamKeyBar[2].Value = realExtAxis.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
                        // Each step is copied into the active axis slot at once, so a later switch
                        // or save sees it.
                        UpdateExAxCorrectionValue(CorrectionValues.ActiveExtAxElement);

                        return;
                    }
                }
                else
                {
                    if (realExtAxis.RealValue > realExtAxis.Min)
                    {
                        realExtAxis.RealValue -= 0.1;
                        this.thisPlugInDisplay.ParamKeyBar[2].Value = realExtAxis.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
                        UpdateExAxCorrectionValue(CorrectionValues.ActiveExtAxElement);
                    }
                }
            }
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            // Sets the panel title from the language table.
            this.Text = GetLanguageString("CheckPos", "LimitPointCorrection");
        }

        internal string GetLanguageString(string ModuleName, string Label)
        {
            // The returned text is trimmed of surrounding whitespace.
            return krcModel.Language.GetLanguageString(ModuleName, Label).Trim();
        }

        private void OnChildClick(Object sender, EventArgs e)
        {
            this.Focus();
        }

        protected override void OnIsPlugInVisibleChanged()
        {
            base.OnIsPlugInVisibleChanged();
            // On show, the adjustments run in this order: values and labels, then external axes,
            // then the user-mode locks.
            if (IsPlugInVisible)
            {
                Adjustment_PosCorr();
                Adjustment_ExtAxis();
                Adjustment_Appearance();
            }
            else
            {
                // On hide, HMI procedures 5001 and 5003 are re-enabled, undoing the lock
                // Adjustment_Appearance applies in low user modes.
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("HMI", 5001, true));
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("HMI", 5003, true));
            }
        }

        private void Adjustment_PosCorr()
        {
            // Any exception is only traced, so a failure part way leaves the later labels and keys
            // unchanged.
            try
            {

                checkBox1.Text = krcModel.Language.GetLanguageString("CheckPos", "ActivatingLimitation").Trim();
                realCartTol.ImageIndex = 0;
                realRotAngle.ImageIndex = 1;

                string GrpNameCartTol = krcModel.Language.GetLanguageString("CheckPos", "CartesianDistance").Trim();
                string GrpNameRotAngle = krcModel.Language.GetLanguageString("CheckPos", "RotationAngle").Trim();

                realCartTol.GroupBoxDescription = GrpNameCartTol;
                realRotAngle.GroupBoxDescription = GrpNameRotAngle;

                realCartTol.LabelUnit = realCartTol.AxisTypeToUnit(1);
                realRotAngle.LabelUnit = realRotAngle.AxisTypeToUnit(3);

                // Loads the current variable values before the key values are formatted from them.
                GetConfigVariables();

                // Names longer than six characters are cut to ".." plus their last four
                // characters; for example "Distance" (8) becomes "..ance".
                if (GrpNameCartTol.Length <= 6)
                    this.thisPlugInDisplay.ParamKeyBar[0].Text = GrpNameCartTol;
                else
                    this.thisPlugInDisplay.ParamKeyBar[0].Text = ".." + GrpNameCartTol.Substring(GrpNameCartTol.Length - 4);

                this.thisPlugInDisplay.ParamKeyBar[0].Value = realCartTol.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);

                if (GrpNameRotAngle.Length <= 6)
                    this.thisPlugInDisplay.ParamKeyBar[1].Text = GrpNameRotAngle;
                else
                    this.thisPlugInDisplay.ParamKeyBar[1].Text = ".." + GrpNameRotAngle.Substring(GrpNameRotAngle.Length - 4);

                this.thisPlugInDisplay.ParamKeyBar[1].Value = realRotAngle.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        private void GetExtAxisConfiguration()
        {
            // Reads how many external axes exist. With zero, flags and values stay as they were,
            // and flags are only ever set here, never cleared.
            CorrectionValues.ExtAxisNum = KRL.Variables["$EX_AX_NUM"].ConvertToInt32(false);
            if (CorrectionValues.ExtAxisNum > 0)
            {
                // Joins the ADS strings of $ET1_AX to $ET6_AX, so one search per axis marker
                // covers all six.
                string ExtAxisDefSet = ((ADSElement)KRL.Variables["$ET1_AX"].ADSValue).ToADSString();
                for (int i = 2; i <= 6; i++)
                    ExtAxisDefSet += ((ADSElement)KRL.Variables["$ET" + i.ToString() + "_AX"].ADSValue).ToADSString();

                // Checks run from E6 down to E1, and each defined axis sets ActiveExtAxElement, so
                // the lowest defined axis ends up active. Axis En reads EXTAX_TOL[n] and
                // $AXIS_TYPE[n+6]; for example, with E2 and E5 defined, the active element ends at
                // 2.
                if (ExtAxisDefSet.IndexOf("#E6") > 0)
                {
                    CorrectionValues.E6 = KRL.Variables["EXTAX_TOL[6]"].ConvertToDouble(false);
                    CorrectionValues.E6Type = KRL.Variables["$AXIS_TYPE[12]"].ConvertToInt32(false);
                    CorrectionValues.ArrayExtAxFlag[5] = true;
                    CorrectionValues.ActiveExtAxElement = 6;
                }
                if (ExtAxisDefSet.IndexOf("#E5") > 0)
                {
                    CorrectionValues.E5 = KRL.Variables["EXTAX_TOL[5]"].ConvertToDouble(false);
                    CorrectionValues.E5Type = KRL.Variables["$AXIS_TYPE[11]"].ConvertToInt32(false);
                    CorrectionValues.ArrayExtAxFlag[4] = true;
                    CorrectionValues.ActiveExtAxElement = 5;
                }
                if (ExtAxisDefSet.IndexOf("#E4") > 0)
                {
                    CorrectionValues.E4 = KRL.Variables["EXTAX_TOL[4]"].ConvertToDouble(false);
                    CorrectionValues.E4Type = KRL.Variables["$AXIS_TYPE[10]"].ConvertToInt32(false);
                    CorrectionValues.ArrayExtAxFlag[3] = true;
                    CorrectionValues.ActiveExtAxElement = 4;
                }
                if (ExtAxisDefSet.IndexOf("#E3") > 0)
                {
                    CorrectionValues.E3 = KRL.Variables["EXTAX_TOL[3]"].ConvertToDouble(false);
                    CorrectionValues.E3Type = KRL.Variables["$AXIS_TYPE[9]"].ConvertToInt32(false);
                    CorrectionValues.ArrayExtAxFlag[2] = true;
                    CorrectionValues.ActiveExtAxElement = 3;
                }
                if (ExtAxisDefSet.IndexOf("#E2") > 0)
                {
                    CorrectionValues.E2 = KRL.Variables["EXTAX_TOL[2]"].ConvertToDouble(false);
                    CorrectionValues.E2Type = KRL.Variables["$AXIS_TYPE[8]"].ConvertToInt32(false);
                    CorrectionValues.ArrayExtAxFlag[1] = true;
                    CorrectionValues.ActiveExtAxElement = 2;
                }
                if (ExtAxisDefSet.IndexOf("#E1") > 0)
                {
                    CorrectionValues.E1 = KRL.Variables["EXTAX_TOL[1]"].ConvertToDouble(false);
                    CorrectionValues.E1Type = KRL.Variables["$AXIS_TYPE[7]"].ConvertToInt32(false);
                    CorrectionValues.ArrayExtAxFlag[0] = true;
                    CorrectionValues.ActiveExtAxElement = 1;
                }
            }
        }
        
        private void Adjustment_ExtAxis()
        {
            GetExtAxisConfiguration();

            // Shows the external-axis control only when axes exist and one was marked active.
            if ((CorrectionValues.ExtAxisNum > 0) && (CorrectionValues.ActiveExtAxElement > 0))
            {
                realExtAxis.ImageIndex = 2;
                realExtAxis.GroupBoxDescription = krcModel.Language.GetLanguageString("CheckPos", "ExternalAxis").Trim();
                // Loads the active slot's value and unit. An index outside 1–6 leaves the control
                // unchanged.
                switch (CorrectionValues.ActiveExtAxElement)
                {
                    case 1:
                        realExtAxis.RealValue = CorrectionValues.E1;
                        realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E1Type);
                        break;
                    case 2:
                        realExtAxis.RealValue = CorrectionValues.E2;
                        realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E2Type);
                        break;
                    case 3:
                        realExtAxis.RealValue = CorrectionValues.E3;
                        realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E3Type);
                        break;
                    case 4:
                        realExtAxis.RealValue = CorrectionValues.E4;
                        realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E4Type);
                        break;
                    case 5:
                        realExtAxis.RealValue = CorrectionValues.E5;
                        realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E5Type);
                        break;
                    case 6:
                        realExtAxis.RealValue = CorrectionValues.E6;
                        realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E6Type);
                        break;
                }
                // The label is "E" plus the index, for example "E3", and is copied to the third
                // key.
                realExtAxis.LabelDiscription = "E" + CorrectionValues.ActiveExtAxElement.ToString();
                this.thisPlugInDisplay.ParamKeyBar[2].Text = realExtAxis.LabelDiscription;
                this.thisPlugInDisplay.ParamKeyBar[2].Value = realExtAxis.RealValue.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
                realExtAxis.Visible = true;

                // The softkey bar is chosen by whether more than one external axis is counted.
                if (CorrectionValues.ExtAxisNum > 1)
                {
                    SetSoftKeyBar("skUserTouchUp2");
                }
                else
                {
                    SetSoftKeyBar("skUserTouchUp");
                }
            }
            else
            {
                // With no external axis, the control is hidden and the "skUserTouchUp" bar is
                // used.
                realExtAxis.Visible = false;
                SetSoftKeyBar("skUserTouchUp");
            }
        }
        
        private void Adjustment_Appearance()
        {
            
            // User modes below 20 lock all editing and disable CHECKINGPOSCORRECTION procedure 1
            // and HMI procedures 5001 and 5003. Higher modes unlock editing and enable the same
            // procedures.
            if (krcModel.UserMode < 20)
            {
                checkBox1.Enabled = false;
                realCartTol.DisableLimitTextBox();
                realRotAngle.DisableLimitTextBox();
                realExtAxis.DisableLimitTextBox();

                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("CHECKINGPOSCORRECTION", 1, false));
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("HMI", 5001, false));
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("HMI", 5003, false));
            }
            else
            {
                checkBox1.Enabled = true;
                realCartTol.EnableLimitTextBox();
                realRotAngle.EnableLimitTextBox();
                realExtAxis.EnableLimitTextBox();
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("CHECKINGPOSCORRECTION", 1, true));
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("HMI", 5001, true));
                krcModel.Commands.EnableModulProc(this, new EnableModulProcEventArgs("HMI", 5003, true));
                
            }
            if (!pluginVisible)
            {
                pluginVisible = true;
            }
        }

        private void GetConfigVariables()
        {
            try
            {                
                // A KRCException on any read posts its message to the model and cancels the panel
                // through the base OnCancel. Values read before the failure stay in the controls.
                checkBox1.Checked = KRL.Variables["UM_TOUCHUP"].ConvertToBoolean(false);
                realCartTol.RealValue = KRL.Variables["CARTESIAN_TOL"].ConvertToDouble(false);
                realRotAngle.RealValue = KRL.Variables["ROTATION_ANGLE"].ConvertToDouble(false);                
            }
            catch (BelneVel.KRCModel.KRCException ex)
            {
                MessageHelper.krcModel.Messages.Add(ex.MessageData);
                base.OnCancel();
            }
        }

        private void realCartTol_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Mirrors the control's new text onto its parameter key; the next two handlers do the
            // same for keys 1 and 2.
            this.thisPlugInDisplay.ParamKeyBar[0].Value = e.NewStringValue;
        }

        private void realRotAngle_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            this.thisPlugInDisplay.ParamKeyBar[1].Value = e.NewStringValue;
        }

        private void realExtAxis_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            this.thisPlugInDisplay.ParamKeyBar[2].Value = e.NewStringValue;
        }

        private void UpdateExAxCorrectionValue(int activeExtAxElement)
        {
            // Copies the control value into the slot for the given 1-based axis. 0, or any other
            // value outside 1–6, changes nothing.
            switch (activeExtAxElement)
            {
                case 1:
                    CorrectionValues.E1 = realExtAxis.RealValue;
                    break;
                case 2:
                    CorrectionValues.E2 = realExtAxis.RealValue;
                    break;
                case 3:
                    CorrectionValues.E3 = realExtAxis.RealValue;
                    break;
                case 4:
                    CorrectionValues.E4 = realExtAxis.RealValue;
                    break;
                case 5:
                    CorrectionValues.E5 = realExtAxis.RealValue;
                    break;
                case 6:
                    CorrectionValues.E6 = realExtAxis.RealValue;
                    break;
            }
        }

        private void UpdateExAxControl(int activeExtAxElement)
        {
            // Selects by CorrectionValues.ActiveExtAxElement rather than by the parameter; both
            // callers pass that same value.
            switch (CorrectionValues.ActiveExtAxElement)
            {
                case 1:
                    realExtAxis.RealValue = CorrectionValues.E1;
                    realExtAxis.LabelDiscription = "E1";
                    realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E1Type);
                    break;
                case 2:
                    realExtAxis.RealValue = CorrectionValues.E2;
                    realExtAxis.LabelDiscription = "E2";
                    realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E2Type);
                    break;
                case 3:
                    realExtAxis.RealValue = CorrectionValues.E3;
                    realExtAxis.LabelDiscription = "E3";
                    realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E3Type);
                    break;
                case 4:
                    realExtAxis.RealValue = CorrectionValues.E4;
                    realExtAxis.LabelDiscription = "E4";
                    realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E4Type);
                    break;
                case 5:
                    realExtAxis.RealValue = CorrectionValues.E5;
                    realExtAxis.LabelDiscription = "E5";
                    realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E5Type);
                    break;
                case 6:
                    realExtAxis.RealValue = CorrectionValues.E6;
                    realExtAxis.LabelDiscription = "E6";
                    realExtAxis.LabelUnit = realExtAxis.AxisTypeToUnit(CorrectionValues.E6Type);
                    break;
            }
        }
    }
}
