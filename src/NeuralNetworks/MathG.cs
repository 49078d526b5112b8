/*
 * Static helpers for a neural-network program: scalar math, random numbers, conversion of text and
 * integers into arrays of 0/1 or float values and back, and saving objects to files. Text is
 * encoded by CharToBin and MakeBin at five bits per character, and MakeString decodes those bits
 * as a sum of powers of two into a lookup string. The shared Rnd field drives Random and
 * PercentChance, while ShufledOrder makes its own generator. IntToBin writes the least significant
 * bit first, and BinToInt and DecisionArray rely on that order.
 */
using NeuralNetworks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace NeuralNetworks
{
    public static class MathG
    {
        /// <summary>
        /// Returns the length of the vector (x, y), so (3, 4) gives 5.
        /// </summary>
        public static float pyhtagoras(float x,float y)
        {
            return (float)Math.Sqrt(x * x + y * y);
        }
        /// <summary>
        /// Computes the inverse hyperbolic tangent as 0.5 * ln((1 + x) / (1 - x)); 0.5 gives 0.5 *
        /// ln 3 ≈ 0.549. The input must lie strictly between -1 and 1, because the ends give
        /// infinities and values outside give NaN.
        /// </summary>
        public static float ReverseTanh(float MinorThanOne)
        {
            return Convert.ToSingle(0.5f * Math.Log((1 + MinorThanOne) / (1 - MinorThanOne), Math.E));
        }
        /// <summary>
        /// Scales the array in place and returns that same array, so the caller's original values
        /// are changed.
        /// </summary>
        public static float[] ArrayMultiplier(float[] arr, float x)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] *= x;
            }
            return arr;
        }
        
        /// <summary>
        /// Seeded from the current millisecond, so there are at most 1000 distinct seeds. Random
        /// and PercentChance share this instance.
        /// </summary>
        public static System.Random Rnd = new System.Random(DateTime.Now.Millisecond);
        /// <summary>
        /// NextDouble lies in [0, 1), so the result lies in [min, max). For example, Random(2, 5)
        /// with a draw of 0.5 gives 3.5.
        /// </summary>
        public static float Random(float min,float max)
        {
            float range = max - min;
            return (float)(min + Rnd.NextDouble() * range);
        }

        /// <summary>
        /// Chance is a percentage. Because the draw lies in [0, 100), a chance of 0 or less is
        /// never true and a chance of 100 or more is always true.
        /// </summary>
        public static bool PercentChance(float chance)
        {
            if (Random(0,100) < chance)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the index in pos of the n-th largest value, with n = 0 meaning the largest. For
        /// {0.2, 0.9, 0.5} and n = 1, the sorted copy is {0.9, 0.5, 0.2}, so the result is index 2.
        /// With ties, IndexOf finds the first match, so equal values share one index. n must be
        /// less than pos.Length.
        /// </summary>
        public static int IndexOfOrder(float[] pos,int n)
        {
            float[] arr = new float[pos.Length];
            pos.CopyTo(arr, 0);

            Array.Sort(arr);
            Array.Reverse(arr);
            return Array.IndexOf(pos, arr[n]);
        }

        /// <summary>
        /// Bit j of the code sits at index j, so a = 1, b = 2 and so on up to z = 26; ',' = 27, '.'
        /// = 28, space = 29, '?' = 30 and '!' = 31. Some accented letters share the code of their
        /// base letter. Any other character gives all zeros.
        /// </summary>
        public static int[] CharToBin(char A)
        {
            int[] bin = new int[5];
            bin[0] = 0;
            bin[1] = 0;
            bin[2] = 0;
            bin[3] = 0;
            bin[4] = 0;

            if (A == 'a' || A == 'A')
                bin[0] = 1;
            if (A == 'b' || A == 'B')
                bin[1] = 1;
            if (A == 'c' || A == 'ç' || A == 'C' || A == 'Ç')
            {
                bin[0] = 1;
                bin[1] = 1;
            }
            if (A == 'd' || A == 'D')
                bin[2] = 1;
            if (A == 'e' || A == 'E')
            {
                bin[2] = 1;
                bin[0] = 1;
            }
            if (A == 'f' || A == 'F')
            {
                bin[2] = 1;
                bin[1] = 1;
            }
            if (A == 'g' || A == 'ğ' || A == 'G')
            {
                bin[0] = 1;
                bin[1] = 1;
                bin[2] = 1;
            }
            if (A == 'h' || A == 'H')
                bin[3] = 1;
            if (A == 'i' || A == 'ı' || A == 'I')
            {
                bin[0] = 1;
                bin[3] = 1;
            }
            if (A == 'j' || A == 'J')
            {
                bin[1] = 1;
                bin[3] = 1;
            }
            if (A == 'k' || A == 'K')
            {
                bin[0] = 1;
                bin[1] = 1;
                bin[3] = 1;
            }
            if (A == 'l' || A == 'L')
            {
                bin[2] = 1;
                bin[3] = 1;
            }
            if (A == 'm' || A == 'M')
            {
                bin[3] = 1;
                bin[2] = 1;
                bin[0] = 1;
            }
            if (A == 'n' || A == 'N')
            {
                bin[3] = 1;
                bin[2] = 1;
                bin[1] = 1;
            }
            if (A == 'o' || A == 'ö' || A == 'O' || A == 'Ö')
            {
                bin[0] = 1;
                bin[1] = 1;
                bin[2] = 1;
                bin[3] = 1;
            }
            if (A == 'p' || A == 'P')
                bin[4] = 1;
            if (A == 'q' || A == 'Q')
            {
                bin[4] = 1;
                bin[0] = 1;
            }
            if (A == 'r' || A == 'R')
            {
                bin[4] = 1;
                bin[1] = 1;
            }
            if (A == 's' || A == 'ş' || A == 'S' || A == 'Ş')
            {
                bin[4] = 1;
                bin[0] = 1;
                bin[1] = 1;
            }
            if (A == 't' || A == 'T')
            {
                bin[4] = 1;
                bin[2] = 1;
            }
            if (A == 'u' || A == 'ü' || A == 'U' || A == 'Ü')
            {
                bin[4] = 1;
                bin[2] = 1;
                bin[0] = 1;
            }
            if (A == 'v' || A == 'V')
            {
                bin[4] = 1;
                bin[2] = 1;
                bin[1] = 1;
            }
            if (A == 'w' || A == 'W')
            {
                bin[4] = 1;
                bin[2] = 1;
                bin[1] = 1;
                bin[0] = 1;
            }
            if (A == 'x' || A == 'X')
            {
                bin[4] = 1;
                bin[3] = 1;
            }
            if (A == 'y' || A == 'Y')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[0] = 1;
            }
            if (A == 'z' || A == 'Z')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[1] = 1;
            }
            if (A == ',')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[1] = 1;
                bin[0] = 1;
            }
            if (A == '.')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[2] = 1;
            }
            if (A == ' ')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[2] = 1;
                bin[0] = 1;
            }
            if (A == '?')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[2] = 1;
                bin[1] = 1;
            }
            if (A == '!')
            {
                bin[4] = 1;
                bin[3] = 1;
                bin[2] = 1;
                bin[1] = 1;
                bin[0] = 1;
            }
            return bin;
        }
        public static int[] MakeBin(string B)
        {
            // Character i fills positions i*5 to i*5+4, so "ab" becomes {1,0,0,0,0, 0,1,0,0,0}.
            int[] bin = new int[B.Length * 5];
            int[] CharBin = new int[5];
            for (int i = 0; i < B.Length; i++)
            {
                CharBin = CharToBin(B[i]);
                for (int j = 0; j < 5; j++)
                {
                    bin[i * 5 + j] = CharBin[j];
                }
            }
            return bin;
        }
        public static string MakeString(int[] Bin)
        {
            // Leftover elements beyond a multiple of five are ignored.
            char[] c = new char[Bin.Length / 5];
            int sum=0;
            // The position of a character in this string equals its code from CharToBin. Code 0
            // (an unknown character) and code 29 both decode to a space, and accented letters come
            // back as their plain forms.
            string S = " abcdefghijklmnopqrstuvwxyz,. ?!";

            for (int i =0;i< c.Length;i++)
            {
                for (int j=0;j<5;j++)
                {
                    // Only an exact 1 sets a bit; any other value counts as 0.
                    if (Bin[i * 5 + j] == 1)
                    {
                        sum += (int)Math.Pow(2, j);
                    }
                }
                c[i] = S[sum];
                // Resets the sum so each five-element group is decoded on its own.
                sum = 0;
            }
            return new string(c);
        }

        /// <summary>
        /// Maps each character to (its position + 1) / 51, because the alphabet has 51 characters.
        /// 'A' becomes 1/51 and 'z' becomes 1. Characters not listed, such as 'q', digits or
        /// spaces, stay 0.
        /// </summary>
        public static float[] StringToNumber(string S) 
        {
            string Alphabet = "AaBbCcDdEeFfGgHhIıiJjKkLlMmNnOoPpRrSsTtUuWwVvXxYyZz";
            float[] chars = new float[S.Length];
            for (int n=0;n< S.Length;n++)
            {
                for (int a=0;a< Alphabet.Length;a++)
                {
                    if (S[n] == Alphabet[a])
                    {
                        chars[n] = (a+1) / (float)Alphabet.Length;
                    }
                }
            }
            return chars;
        }

        /// <summary>
        /// Pads with spaces or truncates to exactly lengh characters, so ("abc", 5) gives "abc  ".
        /// </summary>
        public static string resize(string a,int lengh)
        {
            char[] str = new char[lengh];
            for (int i=0;i<lengh;i++)
            {
                str[i] = ' ';
            }
            for (int i=0;i < Math.Min(str.Length,a.Length);i++)
            {
                str[i] = a[i];
            }
            return new string(str);
        }

        /// <summary>
        /// Returns a new array holding A followed by B.
        /// </summary>
        public static float[] ArrayAdd(float[] A, float[] B)
        {
            float[] C = new float[A.Length + B.Length];
            A.CopyTo(C, 0);
            B.CopyTo(C, A.Length);
            return C;
        }

        /// <summary>
        /// Maps n from [-1, 1] to indices 0..6, so -1 gives 'W', 0 gives '.' and 1 gives '@'.
        /// Math.Round rounds halves to even, so 0.5 gives 4.5, which rounds to 4, giving 'o'.
        /// Values of n much outside [-1, 1] produce an index outside the string.
        /// </summary>
        public static string Dots(float n)
        {
            string dots = "WVv.oO@";
            int Index = Convert.ToInt16(Math.Round(n * 3 + 3));
            return dots[Index].ToString();
        }

        public static float[] IntArrToFloatArr(int[] ints)
        {
            float[] output = new float[ints.Length];
            for (int n=0;n<output.Length;n++)
            {
                output[n] = ints[n];
            }
            return output;
        }

        /// <summary>
        /// Builds a permutation of 0..lenght-1 by repeatedly taking a random remaining value and
        /// removing it. This generator is separate from Rnd.
        /// </summary>
        public static int[] ShufledOrder(int lenght)
        {
            List<int> ints = new List<int>();
            List<int> random = new List<int>();
            System.Random R = new System.Random(DateTime.Now.Millisecond);
            for (int i = 0; i < lenght; i++)
            {
                ints.Add(i);
            }
            for (int i = 0; i < lenght; i++)
            {
                int randindex = R.Next(0, ints.Count);
                random.Add(ints[randindex]);
                ints.RemoveAt(randindex);
            }
            return random.ToArray();
        }

        /// <summary>
        /// Converts each byte to its float value (0 to 255) with no scaling.
        /// </summary>
        public static float[] ByteArrtoFloatArr(byte[] byts)
        {
            float[] flots = new float[byts.Length];
            for (int n=0;n< flots.Length;n++)
            {
                flots[n] = Convert.ToSingle(byts[n]);
            }
            return flots;
        }

        /// <summary>
        /// Returns the namelenght characters just before the last '.'. In "dir/cat12.png" with
        /// namelenght 5, the dot is at index 9, so the result is "cat12". The path needs a '.'
        /// after its first character with at least namelenght characters before it; otherwise the
        /// start index goes negative.
        /// </summary>
        public static string Filename(string path,int namelenght)
        {
            int Lastindex=0;
            for (int i=path.Length-1;i>0;i--)
            {
                if (path[i]=='.')
                {
                    Lastindex = i-1;
                    break;
                }
            }
            string output = "";
            for (int i=Lastindex-(namelenght-1);i<=Lastindex;i++)
            {
                output += path[i];
            }
            return output;
        }
        /// <summary>
        /// Produces the bits least significant first, with no padding, so 6 gives {0,1,1}. Zero or
        /// a negative input gives an empty array.
        /// </summary>
        public static int[] IntToBin(int x)
        {
            List<int> list = new List<int>();
            while (x >= 1)
            {
                list.Add(x % 2);
                x /= 2;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Inverse of IntToBin: {0,1,1} gives 0 + 2 + 4 = 6.
        /// </summary>
        public static int BinToInt(int[] bin)
        {
            int sum = 0;
            for (int n=0;n<bin.Length;n++)
            {
                sum += (int)Math.Pow(2, n) * bin[n];
            }

            return sum;
        }

        /// <summary>
        /// Builds a one-hot array of the given size with value at index x; x must lie in [0, size).
        /// </summary>
        public static float[] IntToNNOP(int x,int size, float value)
        {
            float[] outt = new float[size];
            outt[x] = value;
            return outt;
        }
        
        /// <summary>
        /// Returns null when the file does not exist; otherwise the caller must cast the result to
        /// the type that was saved.
        /// </summary>
        public static object BinaryLoad(string path)
        {
            if (File.Exists(path))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                using FileStream stream = new FileStream(path, FileMode.Open);
                object data = formatter.Deserialize(stream);
                stream.Close();
                return data;
            }
            return null;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file at Path.
        /// </summary>
        public static void BinarySave(string Path,object o)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = new FileStream(Path, FileMode.Create);
            formatter.Serialize(stream, o);
            stream.Close();
        }

        /// <summary>
        /// Adds deltatime to the running time t and hands the new time back through tt. Once the
        /// time passes period, tt resets to 0, dropping the overshoot, and the method returns true.
        /// For example, with period 1, t 0.95 and deltatime 0.1, the time reaches 1.05, so tt
        /// becomes 0 and the result is true. Each call should pass the tt from the previous call.
        /// </summary>
        public static bool ticker(float period, float t, out float tt, float deltatime)
        {
            bool state = false;
            t += deltatime;
            tt = t;
            if (t > period)
            {
                tt = 0;
                state = true;
            }
            return state;
        }
        /// <summary>
        /// Maps min to 0 and max to 1 without clamping, so (15, 10, 20) gives 0.5. min equal to max
        /// divides by zero.
        /// </summary>
        public static float normalize(float v, float min, float max)
        {
            return (v - min) / (max - min);
        }
        /// <summary>
        /// Max is applied last, so when min &gt; max the result is min.
        /// </summary>
        public static float Clamp(float x,float min,float max)
        {
            x = Math.Min(x, max);
            x = Math.Max(x, min);
            return x;
        }
        /// <summary>
        /// Writes the bits of Decision least significant first, pads them with zeros to size, and
        /// maps 0 to -1 and 1 to 1. For example, Decision 5 with size 4 goes {1,0,1} → {1,0,1,0} →
        /// {1,-1,1,-1}. Decision must be below 2^size, or CopyTo throws.
        /// </summary>
        public static float[] DecisionArray(int Decision,int size)
        {
            int[] output1 = new int[size];
            MathG.IntToBin(Decision).CopyTo(output1, 0);
            float[] output = new float[size];
            for (int i =0;i< output.Length;i++)
            {
                output[i] = (output1[i] - 0.5f) * 2;
            }
            return output;
        }
    }
}
