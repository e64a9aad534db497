/*
 * Writes text straight into an existing string's characters through pointers. It returns that same
 * string when it is long enough and a new one otherwise. When the string is longer than the text,
 * a '\0' after the text marks where it ends. The StringBuilder path first copies into a static
 * char buffer that holds the text plus that terminator.
 */
using System.Text;
using System;
using Unity.Collections.LowLevel.Unsafe;


public static class StringMutableExtensions
{
    public static unsafe string Mutate(this string stringToMutate, char[] textToWrite, int startIndex, int length)
    {
        if (stringToMutate == null || stringToMutate.Length < length)
            stringToMutate = new string('\0', MathUtil.UpperPowerOfTwo(Math.Max(length, 4)));

        fixed (char *pDst = stringToMutate)
        fixed (char *pSrc = &textToWrite[startIndex])
        {
            UnsafeUtility.MemCpy(pDst, pSrc, sizeof(char) * length);
            if (stringToMutate.Length > length)
                pDst[length] = '\0';
        }
        return stringToMutate;
    }
    public static unsafe string Mutate(this string stringToMutate, StringBuilder textToWrite)
    {
        int length = textToWrite.Length;

        if (m_tmpArray.Length < length + 1)
            m_tmpArray = new char[MathUtil.UpperPowerOfTwo(length + 1)];
        textToWrite.CopyTo(0, m_tmpArray, 0, length);
        m_tmpArray[length] = '\0';

        if (stringToMutate == null || stringToMutate.Length < length)
        {
            int newLength = Math.Min(m_tmpArray.Length, MathUtil.UpperPowerOfTwo(length));
            stringToMutate = new string(m_tmpArray, 0, newLength);
        }
        else
        {
            // The terminator is copied only when the target has room past the text, so an exact
            // fit gets the text alone.
            int copyLength = stringToMutate.Length > length ? length + 1 : length;
            fixed (char* pDst = stringToMutate)
            fixed (char* pSrc = m_tmpArray)
            {
                UnsafeUtility.MemCpy(pDst, pSrc, sizeof(char) * copyLength);
            }
        }

        return stringToMutate;
    }


    private static char[] m_tmpArray = new char[128];
}
