/*
 * Lets the player drag a finished product onto the server plate. While the mouse button is held,
 * Update moves the object under the pointer, sets IngredientsController.itemIsInHand and tints the
 * plate grey when the product is within minDeliveryDistance. On release with no touches,
 * checkCorrectPlacement runs once. A drop closer than 1 unit stacks the item on the plate and
 * appends its factoryID to the MainGameController delivery queue, and a drop any farther destroys
 * the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProductMover : MonoBehaviour {

  public int factoryID;
  private bool canGetDragged;
  private GameObject serverPlate;
  private bool isFinished;
  private float minDeliveryDistance;
  private float myDistance;
  private Vector3 _Pos;


  void Awake() {
    canGetDragged = true;
    minDeliveryDistance = 1.0f;
    isFinished = false;
    serverPlate = GameObject.FindGameObjectWithTag("serverPlate");
  }
  void Update () {
    if (Input.GetMouseButton(0) && canGetDragged) {
      followInputPosition();
      IngredientsController.itemIsInHand = true;
      changePlateColor();
    }
    if (Input.GetMouseButton(0) == false && Input.touches.Length < 1 && isFinished == false) {
      checkCorrectPlacement();
    }
  }

  void changePlateColor() {
    if (IngredientsController.itemIsInHand) {
      myDistance = Vector3.Distance(serverPlate.transform.position, gameObject.transform.position);
      if (myDistance < minDeliveryDistance) {
        serverPlate.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
      } else {
        serverPlate.GetComponent<Renderer>().material.color = new Color(1, 1, 1);
      }
    }
  }

  void checkCorrectPlacement() {

    float distance = Vector3.Distance(serverPlate.transform.position, gameObject.transform.position);

    if (distance < minDeliveryDistance) {
      transform.parent = serverPlate.transform;
      // Each queued item sits 0.15 higher and 0.2 further down in z than the last; with 2 items
      // already queued, y is plate y + 0.3 and z is plate z - 0.5.
      transform.position = new Vector3(transform.position.x, serverPlate.transform.position.y + 0.15f*MainGameController.deliveryQueueItems, serverPlate.transform.position.z - (0.2f*MainGameController.deliveryQueueItems+0.1f));
      MainGameController.deliveryQueueItems++;
      MainGameController.deliveryQueueItemsContent.Add(factoryID);
      print ("Delivery Queue Items: "+ MainGameController.deliveryQueueItemsContent);
      serverPlate.GetComponent<Renderer>().material.color = new Color(1, 1, 1);
      // Disabling this script stops any further dragging of a delivered item.
      GetComponent<ProductMover>().enabled = false;
    } else {
      Destroy(gameObject);
    }

    IngredientsController.itemIsInHand = false;
    isFinished = true;
  }

  void followInputPosition() {
    _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
    transform.position = _Pos;
  }
}
