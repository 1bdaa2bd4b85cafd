using UnityEngine;

public class HelperMethods  {

    // swaps the given values
    public static void Swap<T>(ref T val1, ref T val2)
    {
        // Generic by reference; the graph uses it to order node index pairs.
        T temp = val2;
        val2 = val1;
        val1 = temp;
    }
    
}
