/*
 * Fills one row with the fields of a tracked object from the current frame, or blanks every value
 * label when the row index lies past the object count. Only the first entry of AlltrackingBoxes is
 * read, and its count comes from tboxlength[0]. The list drives the row through
 * JsonViewExtend.JsonViewInfo with the row index.
 */
using UnityEngine;
using UnityEngine.UI;
using DataSpace;

public class json_item_trackingBox_Property : MonoBehaviour, JsonViewExtend
{
    public Text text_Title;
    public Text text_info;
    public Text
        Text_value_dataType,
        Text_value_moving_status,
        Text_value_ClassificationType,
        Text_value_ObjectId,
        Text_value_CenterX,
        Text_value_CenterY,
        Text_value_CenterZ,
        Text_value_Yawrate,
        Text_value_Length,
        Text_value_Width,
        Text_value_Height,
        Text_value_vel,
        Text_value_time,
        Text_value_yawrate,
        Text_value_heading,
        Text_value_acceleration,
        Text_value_life_counter,
        Text_value_lost_counter,
        Text_value_existence_prob,
        Text_value_observed_status,
        Text_value_ghost_type,
        Text_value_RCS_dBsm,
        Text_value_associated_point_num,
        Text_value_edge_pos_0_x,
        Text_value_edge_pos_0_y,
        Text_value_edge_pos_1_x,
        Text_value_edge_pos_1_y,
        Text_value_edge_pos_2_x,
        Text_value_edge_pos_2_y,
        Text_value_vel_mps_x,
        Text_value_vel_mps_y,
        Text_value_acc_mps2_x,
        Text_value_acc_mps2_y;
    public int indexID;

    /// <summary>
    /// The last object shown; it is kept when the row is blanked.
    /// </summary>
    private TrackingBox trackingBox;

    public void JsonViewInfo(int index)
    {
        // The title always shows the index passed in, even when the values are blanked or left
        // unchanged.
        text_Title.text = "{} " + index;

        // A null AlltrackingBoxes leaves the previous values on screen.
        if (Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes != null)
        {
            // tboxlength[0] bounds the rows, so with a count of 5, indexes 0 to 4 are filled and
            // index 5 blanks the row.
            if (index < Singleton<ManageData>.instance._responseFramesData.dataFrame.tboxlength[0])
            {
                trackingBox = Singleton<ManageData>.instance
                    ._responseFramesData.dataFrame.AlltrackingBoxes[0].trackingBoxes[index];

                // Each value uses its default ToString, so numbers follow the current culture's
                // formatting.
                Text_value_dataType.text = trackingBox.dataType.ToString();
                Text_value_moving_status.text = trackingBox.moving_status.ToString();
                Text_value_ClassificationType.text = trackingBox.ClassificationType.ToString();
                Text_value_ObjectId.text = trackingBox.ObjectId.ToString();
                Text_value_CenterX.text = trackingBox.CenterX.ToString();
                Text_value_CenterY.text = trackingBox.CenterY.ToString();
                Text_value_CenterZ.text = trackingBox.CenterZ.ToString();
                // Text_value_Yawrate shows Yaw, while the lowercase Text_value_yawrate further
                // down shows yawrate.
                Text_value_Yawrate.text = trackingBox.Yaw.ToString();
                Text_value_Length.text = trackingBox.Length.ToString();
                Text_value_Width.text = trackingBox.Width.ToString();
                Text_value_Height.text = trackingBox.Height.ToString();
                Text_value_vel.text = trackingBox.vel.ToString();
                Text_value_time.text = trackingBox.time.ToString();
                Text_value_yawrate.text = trackingBox.yawrate.ToString();
                Text_value_heading.text = trackingBox.heading.ToString();
                Text_value_acceleration.text = trackingBox.acceleration.ToString();
                Text_value_life_counter.text = trackingBox.life_counter.ToString();
                Text_value_lost_counter.text = trackingBox.lost_counter.ToString();
                Text_value_existence_prob.text = trackingBox.existence_prob.ToString();
                Text_value_observed_status.text = trackingBox.observed_status.ToString();
                Text_value_ghost_type.text = trackingBox.ghost_type.ToString();
                Text_value_RCS_dBsm.text = trackingBox.RCS_dBsm.ToString();
                Text_value_associated_point_num.text = trackingBox.associated_point_num.ToString();

                // The x and y edge arrays are read at indexes 0 to 2, so each needs at least three
                // entries or this throws.
                Text_value_edge_pos_0_x.text = string.Format("{0}",trackingBox.associated_point_edge_pos_x_m[0]);
                Text_value_edge_pos_0_y.text = string.Format("{0}", trackingBox.associated_point_edge_pos_y_m[0]);

                Text_value_edge_pos_1_x.text = string.Format("{0}", trackingBox.associated_point_edge_pos_x_m[1]);
                Text_value_edge_pos_1_y.text = string.Format("{0}", trackingBox.associated_point_edge_pos_y_m[1]);

                Text_value_edge_pos_2_x.text = string.Format("{0}", trackingBox.associated_point_edge_pos_x_m[2]);
                Text_value_edge_pos_2_y.text = string.Format("{0}", trackingBox.associated_point_edge_pos_y_m[2]);
                
                // string.Format turns a null argument into empty text, where calling ToString on
                // it would throw.
                Text_value_vel_mps_x.text = string.Format("{0}", trackingBox.vel_x_mps);
                Text_value_vel_mps_y.text = string.Format("{0}", trackingBox.vel_y_mps);

                Text_value_acc_mps2_x.text = string.Format("{0}", trackingBox.acc_x_mps2);
                Text_value_acc_mps2_y.text = string.Format("{0}", trackingBox.acc_y_mps2);
            }
            else
            {
                // Clearing every label, the edge, velocity and acceleration ones included, keeps a
                // previous frame's object off rows beyond the current count.
                Text_value_dataType.text = "";
                Text_value_moving_status.text = "";
                Text_value_ClassificationType.text = "";
                Text_value_ObjectId.text = "";
                Text_value_CenterX.text = "";
                Text_value_CenterY.text = "";
                Text_value_CenterZ.text = "";
                Text_value_Yawrate.text = "";
                Text_value_Length.text = "";
                Text_value_Width.text = "";
                Text_value_Height.text = "";
                Text_value_vel.text = "";
                Text_value_time.text = "";
                Text_value_yawrate.text = "";
                Text_value_heading.text = "";
                Text_value_acceleration.text = "";
                Text_value_life_counter.text = "";
                Text_value_lost_counter.text = "";
                Text_value_existence_prob.text = "";
                Text_value_observed_status.text = "";
                Text_value_ghost_type.text = "";
                Text_value_RCS_dBsm.text = "";
                Text_value_associated_point_num.text = "";

                Text_value_edge_pos_0_x.text = "";
                Text_value_edge_pos_0_y.text = "";

                Text_value_edge_pos_1_x.text = "";
                Text_value_edge_pos_1_y.text = "";

                Text_value_edge_pos_2_x.text = "";
                Text_value_edge_pos_2_y.text = "";
                
                Text_value_vel_mps_x.text = "";
                Text_value_vel_mps_y.text = "";
                
                Text_value_acc_mps2_x.text = "";
                Text_value_acc_mps2_y.text = "";
            }
        }
    }


    /// <summary>
    /// Renames the row object to its index and records it in indexID; JsonViewInfo itself never
    /// sets indexID.
    /// </summary>
    private void ScrollCellIndex(int index)
    {
        this.gameObject.name = index.ToString();
        indexID = index;
    }
}
