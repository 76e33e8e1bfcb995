// Stand-in for HALCON's control tuple (HTuple): an ordered list of numbers, strings and window handles.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace HalconDotNet
{
    public class HTuple
    {
        private readonly List<object> items = new List<object>();

        public HTuple() { }
        public HTuple(double value) { items.Add(value); }
        /// <summary>
        /// Integers are stored as doubles here, whereas HALCON's HTuple keeps integer and real
        /// elements as separate types.
        /// </summary>
        public HTuple(int value) { items.Add((double)value); }
        public HTuple(string value) { items.Add(value); }
        public HTuple(HWindow window) { items.Add(window); }
        public HTuple(double[] values) { foreach (double v in values) items.Add(v); }
        public HTuple(HTuple other) { items.AddRange(other.items); }

        public int Length { get { return items.Count; } }

        public HTuple this[int index] { get { return FromItem(items[index]); } }

        public double D { get { return ToDouble(items[0]); } }

        internal object At(int index) { return items[index]; }

        internal double DoubleAt(int index) { return ToDouble(items[index]); }

        internal HWindow Window
        {
            get
            {
                HWindow w = items.Count == 1 ? items[0] as HWindow : null;
                if (w == null) throw new HalconException("HALCON error #5100: Wrong window handle");
                return w;
            }
        }

        private static HTuple FromItem(object item)
        {
            HTuple t = new HTuple();
            t.items.Add(item);
            return t;
        }

        private static double ToDouble(object item)
        {
            if (item is double) return (double)item;
            throw new HalconException("HALCON error #4056: tuple element is not a number");
        }

        public HTuple TupleConcat(HTuple other)
        {
            HTuple t = new HTuple(this);
            t.items.AddRange(other.items);
            return t;
        }

        public HTuple TupleAdd(HTuple other)
        {
            return ElementWise(other, (a, b) => a + b);
        }

        public HTuple TupleGreater(HTuple other)
        {
            return FromItem(Compare(other) > 0 ? 1.0 : 0.0);
        }

        public HTuple TupleLessEqual(HTuple other)
        {
            return FromItem(Compare(other) <= 0 ? 1.0 : 0.0);
        }

        // The test of a generated for loop: true while this <= end for a positive step, >= end for a negative one.
        public bool Continue(HTuple end, HTuple step)
        {
            return step.D >= 0 ? D <= end.D : D >= end.D;
        }

        private int Compare(HTuple other)
        {
            for (int i = 0; i < Math.Min(Length, other.Length); i++)
            {
                int c = ToDouble(items[i]).CompareTo(ToDouble(other.items[i]));
                if (c != 0) return c;
            }
            return Length.CompareTo(other.Length);
        }

        private HTuple ElementWise(HTuple other, Func<double, double, double> op)
        {
            HTuple t = new HTuple();
            int n = Math.Max(Length, other.Length);
            for (int i = 0; i < n; i++)
                t.items.Add(op(DoubleAt(Length == 1 ? 0 : i), other.DoubleAt(other.Length == 1 ? 0 : i)));
            return t;
        }

        public static implicit operator HTuple(double value) { return new HTuple(value); }
        public static implicit operator HTuple(int value) { return new HTuple(value); }
        public static implicit operator HTuple(string value) { return new HTuple(value); }
        public static implicit operator HTuple(double[] values) { return new HTuple(values); }
        public static implicit operator HTuple(HWindow window) { return new HTuple(window); }
        public static implicit operator double(HTuple t) { return t.D; }
        public static implicit operator int(HTuple t) { return (int)Math.Round(t.D); }
        public static implicit operator string(HTuple t) { return t.S; }

        public string S
        {
            get
            {
                object o = items[0];
                return o is double ? ((double)o).ToString(CultureInfo.InvariantCulture) : o.ToString();
            }
        }

        public override string ToString()
        {
            List<string> s = new List<string>();
            for (int i = 0; i < Length; i++) s.Add(this[i].S);
            return Length == 1 ? s[0] : "[" + string.Join(",", s) + "]";
        }
    }
}
