/*
 * Two binary heaps stored in a List from index 1: PriorityQueue keeps the largest item by
 * CompareTo in slot 1, PriorityQueueLow the smallest. Node i has parent i/2 and children 2i and
 * 2i+1; size counts live items in slots 1 to size. Enqueue appends and sifts up, Dequeue swaps the
 * root with the last item, sifts down over the shorter range and returns the old root. Dequeue or
 * Peek on an empty queue reports an error and returns default(T).
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

#region DataTypeClass
public class PriorityQueue<T> where T : IComparable<T>, new()

{ 
    private List<T> heap;  
    private int size; 
    private int maxSize; 

    public PriorityQueue(int maxSize) 
    { 
        size = 0; 
        this.maxSize = maxSize; 
        // Fills slot 0 plus maxSize slots with placeholders from new T(), so heap[size] can be
        // assigned by index; slot 0 is never read.
        heap = new List<T>( Enumerable.Repeat( new T(), maxSize + 1 ) ); 
    } 

    public bool IsEmpty { get { return (size == 0); } } 

    private void Swap(int indexI, int indexII) 
    { 
        T temp = heap[indexII]; 
        heap[indexII] = heap[indexI]; 
        heap[indexI] = temp; 
    } 

    private void ReorderUpwards(int nodeIndex) 
    { 
        // Swaps up while the parent compares lower, so larger items rise toward slot 1.
        while (nodeIndex > 1 && heap[nodeIndex / 2].CompareTo(heap[nodeIndex]) < 0)
        { 
            Swap(nodeIndex / 2, nodeIndex); 
            nodeIndex = nodeIndex / 2; 
        } 
    } 

    private void ReorderDownwards(int nodeIndex, int heapSize) 
    { 
        while (2 * nodeIndex <= heapSize) 
        { 
            int child = 2 * nodeIndex; 
            // child < heapSize means a right sibling exists; the larger of the two is the one
            // compared with the parent.
            if (child < heapSize) 
            { 
                if (heap[child].CompareTo(heap[child + 1]) < 0) 
                { 
                    child++;
                }
            } 
            if (heap[nodeIndex].CompareTo(heap[child]) < 0) 
            { 
                Swap(child, nodeIndex); 
                nodeIndex = child; 
            } 
            else { break; } 
        } 
    } 

    public bool Enqueue(T newItem) 
    { 
        // At capacity the list grows before slot size+1 is written, so Enqueue always returns
        // true.
        if (size >= maxSize) 
        { 
            heap.Add(new T()); 
            heap.Add(new T()); 
            maxSize++; 
        } 

        size = size + 1; 
        heap[size] = newItem; 
        ReorderUpwards(size); 
        return true; 
    } 

    public T Dequeue() 
    { 
        if (size < 1) 
        { 
            ErrorPrinter.PrintError("PRIORITY QUEUE", "Dequeue()", "THE QUEUE IS EMPTY!", "Alex");
            return default(T);
        } 

        // Example: after enqueuing 3, 7, 5 the slots hold 7, 3, 5; swapping gives 5, 3, 7, sifting
        // over two slots leaves 5 on top, and heap[3] returns 7 while size drops to 2.
        Swap(1, size); 
        ReorderDownwards(1, size - 1); 
        return heap[size--]; 
    }

    public T Peek()
    {
        if (size < 1)
        {
            ErrorPrinter.PrintError("PRIORITY QUEUE", "Dequeue()", "THE QUEUE IS EMPTY!", "Alex");
            return default(T);
        }

        return heap[1];

    }
}

/// <summary>
/// Mirror of PriorityQueue with every comparison flipped, so the smallest item sits in slot 1 and
/// is dequeued first.
/// </summary>
public class PriorityQueueLow<T> where T : IComparable<T>, new()

{
    private List<T> heap;
    private int size;
    private int maxSize;

    public PriorityQueueLow(int maxSize)
    {
        size = 0;
        this.maxSize = maxSize;
        heap = new List<T>(Enumerable.Repeat(new T(), maxSize + 1));
    }

    public bool IsEmpty { get { return (size == 0); } }

    private void Swap(int indexI, int indexII)
    {
        T temp = heap[indexII];
        heap[indexII] = heap[indexI];
        heap[indexI] = temp;
    }

    private void ReorderUpwards(int nodeIndex)
    {
        while (nodeIndex > 1 && heap[nodeIndex / 2].CompareTo(heap[nodeIndex]) > 0)
        {
            Swap(nodeIndex / 2, nodeIndex);
            nodeIndex = nodeIndex / 2;
        }
    }

    private void ReorderDownwards(int nodeIndex, int heapSize)
    {
        while (2 * nodeIndex <= heapSize)
        {
            int child = 2 * nodeIndex;
            if (child < heapSize)
            {
                if (heap[child].CompareTo(heap[child + 1]) > 0)
                {
                    child++;
                }
            }
            if (heap[nodeIndex].CompareTo(heap[child]) > 0)
            {
                Swap(child, nodeIndex);
                nodeIndex = child;
            }
            else { break; }
        }
    }

    public bool Enqueue(T newItem)
    {
        if (size >= maxSize)
        {
            heap.Add(new T());
            heap.Add(new T());
            maxSize++;
        }

        size = size + 1;
        heap[size] = newItem;
        ReorderUpwards(size);
        return true;
    }

    public T Dequeue()
    {
        if (size < 1)
        {
            ErrorPrinter.PrintError("PRIORITY QUEUE", "Dequeue()", "THE QUEUE IS EMPTY!", "Alex");
            return default(T);
        }

        Swap(1, size);
        ReorderDownwards(1, size - 1);
        return heap[size--];
    }

    public T Peek()
    {
        if (size < 1)
        {
            ErrorPrinter.PrintError("PRIORITY QUEUE", "Dequeue()", "THE QUEUE IS EMPTY!", "Alex");
            return default(T);
        }

        return heap[1];
    }
}

#endregion
