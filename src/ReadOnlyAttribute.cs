using UnityEngine;


//只读属性--特性
public class ReadOnlyAttribute : PropertyAttribute
{


}
