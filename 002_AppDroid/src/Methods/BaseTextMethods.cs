/*
 * Provides text helpers for the UI: a string-resource lookup through the application context,
 * packing a name and a mac value into one two-line string and splitting it again, and producing
 * the next name in a sequence. NextNameWithNumber makes sure a name ends in a digit and then
 * passes it to NextName. NextName steps characters from the right through LetterPlus and carries
 * like an odometer.
 */
using System;

namespace App.Droid.Methods
{
    /// <summary>
    /// text
    /// </summary>
    public static class BaseTextMethods
    {
        /// <summary>
        /// The string resource with this id, in the app's language.
        /// </summary>
        public static string ToLocalString(this int resId)
        {
            // The application context is used, so the lookup works without an activity.
            return Android.App.Application.Context.GetString(resId);
        }

        public static string CombineNameMac(this string name, string mac)
        {
            return name + "\n" + mac;
        }

        public static string GetMacByFullName(this string fullName)
        {
            // Expects the format produced by CombineNameMac and returns the part after the first
            // newline. Text with no newline throws IndexOutOfRangeException.
            return fullName.Split('\n')[1];
        }

        public static string GetNameByFullName(this string fullName)
        {
            return fullName.Split('\n')[0];
        }

        #region 生成下一条名称
        /// <summary>
        /// 生成下一条名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string NextNameWithNumber(this string name)
        {
            if (name != null && name.Length > 0)
            {


                // Appending "0" when the last character is not a digit makes the first generated
                // name end in 1. For example, "abc" becomes "abc0", and NextName then gives
                // "abc1".
                int lastLetter = ((char[])name.ToCharArray(name.Length - 1, 1))[0];
                //最后一位不是数字
                if (!(lastLetter >= 48 && lastLetter <= 57))
                {
                    name = name + "0";
                }

                return NextName(name);
            }
            return name;
        }

        /// <summary>
        /// 生成下一条名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string NextName(string name)
        {
            if (name != null && name.Length > 0)
            {
                System.Text.StringBuilder newName = new System.Text.StringBuilder();
                int position = name.Length - 1;
                char letter;
                bool isPlus = false;
                bool isLegal = true;
                bool preIsPlus = false;
                do
                {
                    // Walks from the right and replaces each character with its successor for as
                    // long as the previous one carried. "19" gives "20", and "99" gives "100"
                    // through the leading "1" added after the loop.
                    letter = name[position];
                    isLegal = true;
                    isPlus = LetterPlus(ref letter, ref isLegal);
                    // A character that LetterPlus cannot step ends the walk, and isPlus falls back
                    // to the carry from the character on its right. So "a-9" becomes "a-10".
                    if (!isLegal)
                    {
                        isPlus = preIsPlus;
                        break;
                    }
                    preIsPlus = isPlus;
                    // When a digit wraps to 0 next to a letter, the carry stops and a '1' is
                    // placed before the 0. The digits grow instead of changing the letter, so "a9"
                    // becomes "a10", not "b0".
                    if (letter == '0' && isPlus == true && position - 1 >= 0
                        && ((name[position - 1] >= 'a' && name[position - 1] <= 'z') || (name[position - 1] >= 'A' && name[position - 1] <= 'Z')))
                    {
                        newName.Insert(0, letter);
                        newName.Insert(0, '1');
                        isPlus = false;
                    }
                    else
                    {
                        newName.Insert(0, letter);
                    }

                    position--;
                }
                while (position >= 0 && isPlus == true);

                if (isPlus == true)
                {
                    newName.Insert(0, "1");
                }
                else if (position == name.Length - 1)
                {
                    newName.Insert(0, "1");
                }

                if (position >= 0)
                {
                    // The untouched left part of name is put back in front.
                    newName.Insert(0, name.Substring(0, position + 1));
                }

                return newName.ToString();
            }
            return name;
        }
        #endregion

        public static bool LetterPlus(ref char letter, ref bool isLegal)
        {
            bool isPlus = false;
            isLegal = true;
            int code = letter;
            // Digits 0 to 8 and the letters a to y and A to Y step to the next character with no
            // carry. 9, z and Z wrap to 0, a and A and report a carry. Any other character sets
            // isLegal to false.
            if ((code >= 48 && code < 57) || (code >= 97 && code < 122) || (code >= 65 && code < 90))
            {
                letter = (char)(++code);
            }
            else if (code == 57)
            {
                letter = '0';
                isPlus = true;
            }
            else if (code == 122)
            {
                letter = 'a';
                isPlus = true;
            }
            else if (code == 90)
            {
                letter = 'A';
                isPlus = true;
            }
            else
            {
                isLegal = false;
            }
            return isPlus;
        }
    }
}
