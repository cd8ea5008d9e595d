/*
 * Checks that GetChildObjectFromObjectString finds a direct child of the root by name, but gives
 * null for a grandchild.
 */
using UnityEngine;
using Xunit;

public class CoreTests : GameTest {

	[Fact]
	public void ChildObjectIsFoundByNameAmongDirectChildrenOnly() {
		GameObject root = new GameObject("Root");
		GameObject child = new GameObject("Child");
		child.transform.parent = root.transform;
		new GameObject("Grandchild").transform.parent = child.transform;

		Assert.Same(child, csGameObjectManager.GetInstance().GetChildObjectFromObjectString(root, "Child"));
		Assert.Null(csGameObjectManager.GetInstance().GetChildObjectFromObjectString(root, "Grandchild"));
	}
}
