/*
 * Tests dragging products onto the server plate. The constructor places a camera at z -10 and a
 * tagged plate at (3, 1). It also clears MainGameController's static delivery queue, which would
 * otherwise carry over between tests. Pick, DragTo and Drop each move the finger and run one
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DeliveryTests : GameTest
{
    /// <summary>
    /// The plate's tint while a held product hovers over it; it is white otherwise.
    /// </summary>
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);
    readonly GameObject plate;

    public DeliveryTests()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
        plate = new GameObject("ServerPlate", typeof(MeshRenderer)) { tag = "serverPlate" };
        plate.transform.position = new Vector3(3, 1, 0);
        MainGameController.deliveryQueueItems = 0;
        MainGameController.deliveryQueueItemsContent = new List<int>();
    }

    Color PlateColor { get { return plate.GetComponent<Renderer>().material.color; } }

    /// <summary>A product appears under the finger, as its factory hands it over.</summary>
    static ProductMover Pick(int factoryID, Vector3 at)
    {
        Host.TouchWorld(at);
        var mover = new GameObject("Product").AddComponent<ProductMover>();
        mover.factoryID = factoryID;
        Host.Step();
        return mover;
    }

    static void DragTo(Vector3 at)
    {
        Host.TouchWorld(at);
        Host.Step();
    }

    static void Drop()
    {
        Host.Release();
        Host.Step();
    }

    [Fact]
    public void ProductsDroppedOnTheServerPlateAreQueuedAndStacked()
    {
        ProductMover first = Pick(2, Vector3.zero);
        // A held product sits at the finger with z -0.5, in front of the plate's z 0.
        Assert.Equal(new Vector3(0, 0, -0.5f), first.transform.position);
        DragTo(plate.transform.position);
        Assert.Equal(Grey, PlateColor);
        Drop();

        Assert.Same(plate.transform, first.transform.parent);
        // A dropped product is parented to the plate and disabled, so it no longer follows the
        // finger.
        Assert.Equal(new Vector3(3, 1, -0.1f), first.transform.position);
        Assert.Equal(Color.white, PlateColor);
        Assert.False(first.enabled);
        Assert.False(IngredientsController.itemIsInHand);

        ProductMover second = Pick(4, plate.transform.position);
        Drop();
        // Each further product stacks 0.15 higher and 0.2 nearer the camera: the second lands at
        // (3, 1.15, -0.3) against the first's (3, 1, -0.1).
        Assert.Equal(new Vector3(3, 1.15f, -0.3f), second.transform.position);
        Assert.Equal(2, MainGameController.deliveryQueueItems);
        // The queue keeps factory IDs in drop order.
        Assert.Equal(new[] { 2, 4 }, MainGameController.deliveryQueueItemsContent);

        // Moving the finger after the drop leaves the delivered product where it is.
        DragTo(Vector3.zero);
        Assert.Equal(new Vector3(3, 1, -0.1f), first.transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ProductDroppedAwayFromThePlateIsDiscarded()
    {
        // Half a unit from the plate's centre still counts as over it; one unit away does not.
        ProductMover product = Pick(1, plate.transform.position + new Vector3(0.5f, 0, 0));
        Assert.Equal(Grey, PlateColor);
        DragTo(plate.transform.position + new Vector3(1, 0, 0));
        Assert.Equal(Color.white, PlateColor);
        Drop();

        Assert.True(product == null);
        Assert.Equal(0, MainGameController.deliveryQueueItems);
        Assert.Empty(MainGameController.deliveryQueueItemsContent);
        Assert.Empty(Host.Exceptions);
    }
}
