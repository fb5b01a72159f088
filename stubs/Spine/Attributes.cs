// Stand-in for the skeletal-animation runtime's inspector attributes (slot, skin and atlas region pickers): markers only.
using UnityEngine;

public class SpineSlot : PropertyAttribute
{
    public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false) { }
}

public class SpineSkin : PropertyAttribute
{
    public SpineSkin(string startsWith = "", string dataField = "") { }
}

public class SpineAtlasRegion : PropertyAttribute { }
