/*
 * Static helpers for byte and generic arrays: copying bytes into a buffer at a running position,
 * producing a reversed copy, growing an array by allocating a larger one and copying the old
 * elements in, which AppendElement builds on, and searching for an element by CompareTo.
 */
namespace FunctionLibrary
{
    /// <summary>
    ///     This class contains functions concerning general array handling.
    /// </summary>
    public static class ArrayFunctions
    {
        /// <summary>
        ///     This function copies a byte[] to another byte[] at a given location.
        /// </summary>
        /// <param name="source">the source.</param>
        /// <param name="destination">the destination.</param>
        /// <param name="index">the index.</param>
        public static void CopyBuffer(byte[] source, byte[] destination, ref int index)
        {
            // index is passed by ref and advanced once per byte, so after the call it points just
            // past the copied block; destination must have room from index onward or the write
            // throws IndexOutOfRangeException.
            for (int i = 0; i < source.Length; i++)
            {
                destination[index] = source[i];
                index++;
            }
        }

        /// <summary>
        ///     This function swaps the passed byte[].
        /// </summary>
        /// <param name="origin">the origin.</param>
        public static byte[] SwapByteArray(byte[] origin)
        {
            if (origin == null)
            {
                return null;
            }
            else
            {
                int length = origin.Length;
                byte[] swappedArray = new byte[length];

                for (int i = 0; i < length; i++)
                {
                    // Element i takes the element mirrored from the end, e.g. {1,2,3} becomes
                    // {3,2,1}, and the input array is left unchanged.
                    swappedArray[i] = origin[(length - 1) - i];
                }

                return swappedArray;
            }
        }

        public static T[] Extend<T>(T[] sourceArray, int numberOfNewElements = 1)
        {
            T[] destinationArray;

            if (sourceArray != null)
            {
                destinationArray = new T[sourceArray.Length + numberOfNewElements];
                sourceArray.CopyTo(destinationArray, 0);
            }
            else
            {
                // A null source yields an array of only the new slots, each holding default(T), so
                // AppendElement on null gives a one-element array.
                destinationArray = new T[numberOfNewElements];
            }

            return destinationArray;
        }

        public static T[] AppendElement<T>(T[] sourceArray, T newElement)
        {
            var newArray = Extend(sourceArray);

            newArray[newArray.Length - 1] = newElement;

            return newArray;
        }

        public static bool ContainsElement<T>(T[] sourceArray, T checkElement, bool resultIfListIsEmpty = false) where T : System.IComparable<T>
        {
            if (sourceArray == null)
            {
                // A null array returns the caller's chosen value, while a non-null empty array
                // falls through to false.
                return resultIfListIsEmpty;
            }

            foreach (var element in sourceArray)
            {
                if (element.CompareTo(checkElement) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
