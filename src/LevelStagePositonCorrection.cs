/*
 * Lowers a stage object once, when it starts, by a vertical offset chosen from its GameObject
 * name; each listed stage moves down along y by its own amount, and any other name leaves the
 * position as it is.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;

public class LevelStagePositonCorrection : MonoBehaviour
{
    private static Dictionary<string, int> bm;

    string stageName = string.Empty;

    // Use this for initialization
    void Start()
    {
        // The name is read only at Start, so a later rename has no effect.
        stageName = gameObject.name;

        // Names must match exactly, case included; Stage_Jordan moves down 37 units and Stage_UAE
        // 35, while the rest move 40, and Stage_Iraq's added -38 equals subtracting 38.
        if (stageName == "Stage_Jordan_g")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_Lebanon")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_Jordan")
            transform.position -= new Vector3(0, 37, 0);
        else if (stageName == "Stage_Sudan")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_SYRIA")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_UAE")
            transform.position -= new Vector3(0, 35, 0);
        else if (stageName == "Stage_SAUDI")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_KUWAIT")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_MOR")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_YEM")
            transform.position -= new Vector3(0, 40, 0);
        else if (stageName == "Stage_Iraq")
            transform.position += new Vector3(0, -38, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
