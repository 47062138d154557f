/*
 * Holds a FivePanelScroll field and a new TestAfterLoading instance; Start does nothing.
 */
using UnityEngine;

public class loader : MonoBehaviour
{
    FivePanelScroll mainPanel;
    TestAfterLoading LoaderClass = new TestAfterLoading();
    void Start()
    {
    }
 }
