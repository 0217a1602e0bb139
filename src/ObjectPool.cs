using System.Collections.Generic;

/// <summary>
/// Keeps inactive objects for reuse; pop returns null when the pool is empty.
/// </summary>
public class ObjectPool<T> where T : class {

	Stack<T> items = new Stack<T>();

	public void push(T item){
		items.Push(item);
	}

	public T pop(){
		if(items.Count == 0) return null;
		return items.Pop();
	}
}
