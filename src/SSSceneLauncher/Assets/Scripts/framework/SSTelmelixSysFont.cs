using UnityEngine;

public class SSTelmelixSysFont : SSTelmelix {
}
