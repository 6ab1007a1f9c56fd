/*
 * Casts each element of an object array to T and drops elements that are null or fail the cast,
 * returning a shorter array when any are dropped.
 */
using UnityEngine;

public static class ObjectArrayExtensions
{
    // Converts array of object (that is possibly inconsistent!) to primitive items of type 'T'
    public static T[] As<T>(this object[] myArr)
    {
        T[] newArr = new T[myArr.Length];
        int len = newArr.Length;
        int numUnparseableNumbers = 0;
        for (int i = 0; i < len; i++) {
            try
            {
                // Successful casts are packed to the left: {1, null, 2} as int gives [0]=1, [1]=2,
                // then a resize to length 2. A boxed int requested as long fails to unbox and is
                // dropped.
                newArr[i - numUnparseableNumbers] = ConvertTo<T>(myArr[i]);
            } catch {
                ++numUnparseableNumbers;
            }          
        }

        if(numUnparseableNumbers > 0)
            System.Array.Resize<T>(ref newArr, len - numUnparseableNumbers);

        return newArr;
    }

    private static T ConvertTo<T>(object obj)
    {
        if (obj != null)
            return (T)obj;
        throw new System.NullReferenceException("Can't convert!");
    }
}
