/*
 * A binary min-heap of integer indices ordered by keys held in a caller-owned list, read live at
 * each comparison. heap is 1-based and holds indices; invHeap maps each index back to its heap
 * position, so ChangePriority can find it. Indices must lie in 0..maxSize. After lowering a key in
 * the list, the caller must call ChangePriority.
 */
using System.Collections.Generic;
using System.Linq;

public class IndexedPriorityQueueLow<KeyType> where KeyType : System.IComparable<KeyType>
{
    List<KeyType> keyList;

    List<int> heap;
    List<int> invHeap;

    int size;
    int maxSize;

    public IndexedPriorityQueueLow(List<KeyType> keyRef, int maxSize)
    {
        size = 0;

        this.maxSize = maxSize;

        keyList = keyRef;
        heap = Enumerable.Repeat(0, maxSize + 1).ToList();
        invHeap = Enumerable.Repeat(0, maxSize + 1).ToList();
    }

    public bool IsEmpty
    {
        get { return size == 0; }
    }

    public void Reinitialize(List<KeyType> keyRef, int maxSize)
    {
        size = 0;
    
        this.maxSize = maxSize;
    
        keyList = keyRef;
        heap = Enumerable.Repeat(0, maxSize + 1).ToList();
        invHeap = Enumerable.Repeat(0, maxSize + 1).ToList();
    }

    private void Swap(int indexI, int indexII)
    {
        int tmp = heap[indexII];
        heap[indexII] = heap[indexI];
        heap[indexI] = tmp;

        invHeap[heap[indexI]] = indexI;
        invHeap[heap[indexII]] = indexII;
    }

    private void ReorderUpwards(int nodeIndex)
    {
        // Sifts up while the parent's key is larger; position 1 is the root.
        while((nodeIndex > 1) && (keyList[heap[nodeIndex / 2]].CompareTo(keyList[heap[nodeIndex]]) > 0))
        {
            Swap(nodeIndex / 2, nodeIndex);
            nodeIndex /= 2;
        }
    }

    private void ReorderDownwards(int nodeIndex, int heapSize)
    {
        while(2 * nodeIndex <= heapSize)
        {
            int childJustBelow = (2 * nodeIndex);

            // When a right child exists inside heapSize, the smaller child is chosen.
            if(childJustBelow < heapSize) 
            {
                if(keyList[heap[childJustBelow]].CompareTo(keyList[heap[childJustBelow + 1]]) > 0)
                {
                    ++childJustBelow;
                }
            }

            if(keyList[heap[nodeIndex]].CompareTo(keyList[heap[childJustBelow]]) > 0)
            {
                Swap(childJustBelow, nodeIndex);
                nodeIndex = childJustBelow;
            }
            else
            {
                break;
            }
        }
    }

    public bool Enqueue(int index)
    {
        if(size >= maxSize)
        {
            ErrorPrinter.PrintError("INDEXED PRIORITY QUEUE", "Enqueue()", "THE QUEUE IS FULL!", "Morgan");
            return false;
        }

        ++size;
        heap[size] = index;
        invHeap[index] = size;
        ReorderUpwards(size);

        return true;
    }

    public int Dequeue()
    {
        if(size < 1) 
        {
            ErrorPrinter.PrintError("INDEXED PRIORITY QUEUE", "Dequeue()", "THE QUEUE IS EMPTY!", "Morgan");
            return -1;
        }

        // The root swaps with the last slot and the heap shrinks by one before sifting down.
        // Example: keys [5,2,8] with indices 0,1,2 queued gives heap [1,0,2]; the swap gives
        // [2,0,1], the sift gives [0,2,1], and 1 is returned.
        Swap(1, size);
        ReorderDownwards(1, size - 1);
        return heap[size--];
    }

    /// <summary>
    /// Sifts upward only, so it handles a key that has decreased.
    /// </summary>
    public void ChangePriority(int index)
    {
        ReorderUpwards(invHeap[index]);
    }
}
