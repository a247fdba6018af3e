/*
 * Stores objects of type T in per-cell doubly linked lists. Each node points back to its owning
 * cell and to its neighbours, and each cell keeps its first and last node, so nodes are appended
 * at the end and can be unlinked from anywhere.
 */
using UnityEngine;

//セル情報
public class AcAreaNode<T>{
	public AcAreaCell<T>				cell;
	public AcAreaNode<T>				next;
	public AcAreaNode<T>				prev;
	public T							obj;
};

//エリア情報
public class AcAreaCell<T>{
	public int					splitLevel; // 0～LEVELまで
	public uint					mortonOrder; // ZIndex
	public AcAreaNode<T>				beginNode;
	public AcAreaNode<T>				endNode;

	//ノードをセル内のリンクリストにつなげる
	public void AddNode(AcAreaNode<T> node) {
		if( endNode == null ) {
			beginNode = node;
			endNode = node;
		}else{
			endNode.next = node;
			node.prev = endNode;
			endNode = node;
		}
		node.cell = this;
	}
	
	//セルからノードを抜く
	public void RemoveNode(AcAreaNode<T> node) {
		// A second removal of the same node stops here, because the first removal cleared its
		// cell.
		if( node.cell != this ) {
			return;
		}
		if( endNode == node ) {
			endNode = node.prev;
		}
		if( beginNode == node ) {
			beginNode = node.next;
		}
		if( node.prev != null ) {
			node.prev.next = node.next;
		}
		if( node.next != null ) {
			node.next.prev = node.prev;
		}
		node.cell = null;
		node.prev = null;
		node.next = null;
	}
}
