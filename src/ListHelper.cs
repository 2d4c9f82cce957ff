/*
 * Extension methods that let a List act as a queue (add at the end, take from the front) or a
 * stack (add and take at the end). Last, Dequeue and Pop return default(Type) on an empty list
 * instead of throwing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * リスト操作の拡張
 */
public static class ListHelper
{
	/**
	 * 空か?
	 */
	public static bool IsEmpty<Type>( this ICollection<Type> list )
	{
		// A Count of zero means empty.
		return list.Count <= 0;
	}

	/**
	 * 末尾の要素を取得
	 */
	public static Type Last<Type>( this List<Type> list )
	{
		if( list.Count <= 0 ) return default( Type );

		return list[list.Count - 1];
	}

	/**
	 * キューとして追加
	 */
	public static void Enqueue<Type>( this List<Type> list, Type obj )
	{
		list.Add( obj );
	}

	/**
	 * キューとして先頭を取り出す
	 */
	public static Type Dequeue<Type>( this List<Type> list )
	{
		if( list.Count <= 0 ) return default( Type );

		Type head = list[0];
		// RemoveAt(0) shifts every remaining element, so Dequeue takes time proportional to the
		// list length. Pop removes from the end and avoids that cost.
		list.RemoveAt( 0 );
		return head;
	}

	/**
	 * スタックとして追加
	 */
	public static void Push<Type>( this List<Type> list, Type obj )
	{
		list.Add( obj );
	}

	/**
	 * スタックとして末尾を取り出す
	 */
	public static Type Pop<Type>( this List<Type> list )
	{
		if( list.Count <= 0 ) return default( Type );

		Type tail = list[list.Count - 1];
		list.RemoveAt( list.Count - 1 );
		return tail;
	}
}
