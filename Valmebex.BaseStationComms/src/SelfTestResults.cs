/*
 * Decodes a self-test reply from a transmitter or base unit and formats a numbered pass/fail
 * report. Parse reads fields at fixed offsets starting at byte 2, and each Is*Pass check compares
 * a stored field with fixed expected values. ReportUsing runs the checks in order, writing one
 * line per test plus an overall result that is the AND of every pass/fail check it prints. The
 * transducer decides which tests apply, and a LoggerInfoMessage supplies the serial number,
 * firmware version and battery details.
 */
using System;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    public class SelfTestResults
    {
        private byte[] m_CPUID = new byte[2];
        private byte[] m_ADC_Registers = new byte[4];
        private int m_ADC_SettlingTimeTicks = 0;
        private byte[] m_FlashMemory = new byte[4];
        private int m_BadFlashBlockCount = 0;
        private int m_CPUCLockErrorPPM = 0;
        private int m_Status = 0;

        public SelfTestResults(byte[] bytes)
        {
            Parse(bytes);
        }

        /// <summary>
        /// Shifts right by bytePosition bits and keeps the low eight.
        /// </summary>
        public static int GetByteAt(int value, int bytePosition)
        {
            byte b = (byte)((value >> (bytePosition)) & 0xff);
            return b;
        }

        /// <summary>
        /// Layout: bytes 2 and 3 are the CPU ID, 4 to 7 the ADC registers, 8 the settling time, 9
        /// to 12 the flash ID, 13 and 14 the bad-block count (low byte first), 15 the clock error
        /// and 16 the status, so the array needs at least 17 bytes.
        /// </summary>
        private void Parse(byte[] bytes)
        {
            int iByte = 2;
            Array.Copy(bytes, iByte, m_CPUID, 0, m_CPUID.Length);
            iByte += m_CPUID.Length;
            Array.Copy(bytes, iByte, m_ADC_Registers, 0, m_ADC_Registers.Length);
            iByte += m_ADC_Registers.Length;
            m_ADC_SettlingTimeTicks = bytes[iByte];
            ++iByte;
            Array.Copy(bytes, iByte, m_FlashMemory, 0, m_FlashMemory.Length);
            iByte += m_FlashMemory.Length;
            m_BadFlashBlockCount = bytes[iByte] + bytes[iByte+1]*256;
            iByte += 2;
            // The sbyte cast keeps the sign, so 0xf6 gives -10 ppm.
            m_CPUCLockErrorPPM = (sbyte)bytes[iByte];
            ++iByte;
            m_Status = bytes[iByte];
        }

        /// <summary>
        /// Needs at least one byte; {0x2a, 0x0b} gives "2a 0b".
        /// </summary>
        private static string ToHexString(byte[] bytes)
        {
            string retval = bytes[0].ToString("x2");
            for (int iByte = 1; iByte < bytes.Length; iByte++)
            {
                retval += " " + bytes[iByte].ToString("x2");
            }
            return retval;
        }

        private string PassString()
        {
            return Language.SelfTestResults_PASS;
        }

        private string FailString()
        {
            return Language.SelfTestResults_FAIL;
        }

        private string TestString(int testNo)
        {
            return "Test " + testNo.ToString() + ":";
        }

        private bool IsCPUIDPass()
        {
            // Bits 5 to 7 of byte 0 must equal 1, bits 0 to 4 must be at least 17, and byte 1 must
            // be 11; 0x31 meets the first two tests (001 and 17).
            bool isPass = ((m_CPUID[0] & (7 << 5)) >> 5) == 1
                && (m_CPUID[0] & 31) >= 17
                && m_CPUID[1] == 11;
            return isPass;
        }

        private bool IsADCRegisterPass(Transducer transducer)
        {
            bool isPass = false;
            // A base unit must match all four bytes 0f 01 c0 c0; other transducers compare only
            // bytes 1 to 3 against 0f 01 c0 and ignore byte 0.
            if (transducer.IsBaseStation())
            {
                isPass = m_ADC_Registers[0] == 0x0f
                            && m_ADC_Registers[1] == 0x01
                            && m_ADC_Registers[2] == 0xc0
                            && m_ADC_Registers[3] == 0xc0;
            }
            else
            {
                isPass = m_ADC_Registers[1] == 0x0f
                            && m_ADC_Registers[2] == 0x01
                            && m_ADC_Registers[3] == 0xc0;
            }
            return isPass;
        }

        private bool IsADCSettlingTimePass()
        {
            bool isPass = m_ADC_SettlingTimeTicks >= 12 && m_ADC_SettlingTimeTicks <= 15;
            return isPass;
        }

        private bool IsFlashMemoryIdPass()
        {
            // Byte 2 of the flash ID is not compared.
            bool isPass = m_FlashMemory[0] == 0xec
                        && m_FlashMemory[1] == 0x76
                        && m_FlashMemory[3] == 0xc0;
            return isPass;
        }

        private bool IsFlashBadBlockCountPass()
        {
            bool isPass = m_BadFlashBlockCount <= 70;
            return isPass;
        }

        private bool IsCPUClockErrorPass()
        {
            // Only an upper bound is checked, so any negative error passes.
            bool isPass = m_CPUCLockErrorPPM <= 30;
            return isPass;
        }

        private bool IsStatusPass()
        {
            // Both accepted values have bit 6 set and differ only in bit 7.
            bool isPass = m_Status == 0xc0 || m_Status == 0x40;
            return isPass;
        }

        /// <summary>
        /// Tests are numbered as they are added. A base unit gets 1 CPU ID, 2 clock, 3 ADC and 4
        /// status. Other transducers also get battery as test 3, which has no pass/fail, and flash
        /// ID as test 5, so ADC becomes 4 and status becomes 6.
        /// </summary>
        public string ReportUsing(Transducer transducer, LoggerInfoMessage loggerInfoMessage)
        {
            string str = "";
            bool isPass = true;
            int testNo;
            // A null serial number is shown as the NOT_SET text in angle brackets.
            str += Language.SelfTestResults_Transmitter_ID + " = " + transducer.colorId + " "
                + Language.SelfTestResults_Serial_number + " = " + (loggerInfoMessage.m_SerialNo == null ? "<" + Language.SelfTestResults_NOT_SET + ">" : loggerInfoMessage.m_SerialNo) + " "
                + Language.SelfTestResults_Firmware_version + ": " + loggerInfoMessage.m_SWareMajorVersion + "." + loggerInfoMessage.m_SWareMinorVersion + "\n\n";

            testNo = 1;
            str += TestString(testNo) + " " + Language.SelfTestResults_PIC_Device_ID + " = " + ToHexString(m_CPUID) + "\n";
            // &= keeps isPass false once any check has failed.
            isPass &= IsCPUIDPass();
            str += TestString(testNo) + (IsCPUIDPass() ? PassString() : FailString()) + "\n\n";
            ++testNo;

            str += TestString(testNo) + " " + String.Format(Language.Self_TestResults_Clock_Test, m_CPUCLockErrorPPM.ToString()) + "\n";
            isPass &= IsCPUClockErrorPass();
            str += TestString(testNo) + (IsCPUClockErrorPass() ? PassString() : FailString()) + "\n\n";
            bool isBaseStation = transducer.IsBaseStation();
            if (!isBaseStation)
            {
                ++testNo;
                str += TestString(testNo) + " " + Language.SelTestResults_Battery_volts + " = " + loggerInfoMessage.GetBatteryVolts() + " (" + Language.SelfTestResults_level + ": " + loggerInfoMessage.GetBatteryStatus() + ")\n\n";
            }
            ++testNo;
            str += TestString(testNo) + " " + Language.SelfTestResults_External_AD_Registers + " = " + ToHexString(m_ADC_Registers) + "\n";
            isPass &= IsADCRegisterPass(transducer);
            str += TestString(testNo) + (IsADCRegisterPass(transducer) ? PassString() : FailString()) + "\n\n";
            if (!isBaseStation)
            {
                ++testNo;
                str += TestString(testNo) + " " + Language.SelfTestResults_Flash_Memory_ID + " = " + ToHexString(m_FlashMemory) + "\n";
                isPass &= IsFlashMemoryIdPass();
                str += TestString(testNo) + (IsFlashMemoryIdPass() ? PassString() : FailString()) + "\n\n";
            }
            ++testNo;
            str += TestString(testNo) + " " + Language.SelfTestResults_FX919_Status + " = " + m_Status.ToString("x") + "\n";
            isPass &= IsStatusPass();
            str += TestString(testNo) + (IsStatusPass() ?  PassString() : FailString()) + "\n\n";

            str += Language.SelfTestResults_OVERALL_TRANSMITTER_RESULT + ": " + (isPass ? PassString() : FailString()) + "\n";
            return str;
        }
    }
}
