// Stand-in for the Anti-Cheat Toolkit: ObscuredInt and ObscuredFloat keep their value encrypted
// beside a plain decoy copy; reading a value whose decoy no longer matches (a memory editor
// changed it) reports cheating to ObscuredCheatingDetector.
using System;
using System.Globalization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        const int cryptoKey = 444444;
        int hiddenValue;
        int fakeValue;

        ObscuredInt(int value)
        {
            hiddenValue = value ^ cryptoKey;
            fakeValue = value;
        }

        int Value
        {
            get
            {
                var value = hiddenValue ^ cryptoKey;
                if (hiddenValue == 0 && fakeValue == 0) value = 0;
                if (value != fakeValue) Detectors.ObscuredCheatingDetector.Detect();
                return value;
            }
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }
        public static ObscuredInt operator ++(ObscuredInt a) { return new ObscuredInt(a.Value + 1); }
        public static ObscuredInt operator --(ObscuredInt a) { return new ObscuredInt(a.Value - 1); }
        public bool Equals(ObscuredInt other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format) { return Value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        const int cryptoKey = 230887;
        int hiddenValue;
        float fakeValue;

        ObscuredFloat(float value)
        {
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ cryptoKey;
            fakeValue = value;
        }

        float Value
        {
            get
            {
                if (hiddenValue == 0 && fakeValue == 0) return 0;
                var value = BitConverter.Int32BitsToSingle(hiddenValue ^ cryptoKey);
                // Compares the decoy exactly, where the Anti-Cheat Toolkit allows a small
                // tolerance set on its detector.
                if (!value.Equals(fakeValue)) Detectors.ObscuredCheatingDetector.Detect();
                return value;
            }
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Value; }
        public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        /// <summary>
        /// Formats with the invariant culture, where the Anti-Cheat Toolkit formats like a plain
        /// float, in the current culture.
        /// </summary>
        public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
        public string ToString(string format) { return Value.ToString(format, CultureInfo.InvariantCulture); }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action onDetected;

        /// <summary>The callback is called once, at the first detection, and the detection then stops.</summary>
        public static void StartDetection(Action callback) { onDetected = callback; }

        internal static void Detect()
        {
            var callback = onDetected;
            onDetected = null;
            if (callback != null) callback();
        }
    }
}
