/*
 * Rebuilds a recorded path and runs an enemy along it. Start schedules getRecording after 0.15 s
 * and go after start_time seconds. getRecording reads the saved point count, parses each stored
 * point string into the shared vector_value through setRecordingVector3, and moves the matching
 * transform there. go then uses the recorded time as the spline duration, and the spline follows
 * whatever positions the transforms hold when go runs.
 */
using UnityEngine;

public class EnemyRecordingTest : MonoBehaviour
{
    public static EnemyRecordingTest Instance { get; private set; }
    void Awake()
	{
		Instance = this;
	}

    public SplineController spl_cont;
    
    /// <summary>
    /// Needs at least as many transforms as the saved count, one per recorded point.
    /// </summary>
    public Transform[] pl_record_obj;
    
    public int record_name;
    public float start_time = 0;
    
    string rec_x,rec_y,rec_z;
    Vector3 vector_value;
    /// <summary>
    /// Parser state kept between calls; it returns to reading X only when a closing parenthesis is
    /// reached.
    /// </summary>
    bool isX = true,isY,isZ;
    
    void Start()
    {
        Invoke("getRecording",0.15f);
        Invoke("go",start_time);
    }
    
    public void getRecording(){
        // Keys are zero-padded to three digits: point 5 reads r005, point 42 reads r042 and point
        // 123 reads r123.
        for (int i = 0; i < intParse.ParseFast(SavingManager.getDecData(record_name,"count")); i++)
        {
            if(i < 10){
                setRecordingVector3(SavingManager.getDecData(record_name,"r00"+i));
            }
            else
            if(i < 100){
                setRecordingVector3(SavingManager.getDecData(record_name,"r0"+i));
            }
            else{
                setRecordingVector3(SavingManager.getDecData(record_name,"r"+i));
            }
            pl_record_obj[i].position = vector_value;
        }
    }
    
    void setRecordingVector3(string value){
        rec_x = "";
        rec_y = "";
        rec_z = "";
        // Expects "(x, y, z)" with a comma and a space between parts. Y is read two characters
        // past i and Z four past, which skips each ", " gap. For "(1.5, 2.5, 3.5)" this gives x
        // "1.5", y "2.5" and z "3.5", and the loop ends when the character four ahead is ')'.
        for (int i = 1; i < value.Length; i++)
        {
            if(value[i] != ',' && isX == true){
                rec_x += value[i];
            }
            else{
                if(isX == true){
                    isX = false;
                    isY = true;
                }
                if(value[i+2] != ',' && isY == true){
                    rec_y += value[i+2];
                }
                else{
                    if(isY == true){
                        isY = false;
                        isZ = true;
                    }
                    if(value[i+4] != ')' && isZ == true){
                        rec_z += value[i+4];
                    }
                    else{
                        isX = true;
                        isY = false;
                        isZ = false;
                        i = value.Length;
                    }
                    isY = false;
                    isZ = true;
                }
            }
        }
        // Parsed with the invariant culture, so a dot is read as the decimal separator.
        vector_value.Set(float.Parse(rec_x, System.Globalization.CultureInfo.InvariantCulture),float.Parse(rec_y, System.Globalization.CultureInfo.InvariantCulture),float.Parse(rec_z, System.Globalization.CultureInfo.InvariantCulture));
    }
    
    void go(){
        spl_cont.Duration = float.Parse(SavingManager.getDecData(record_name,"time"));
        spl_cont.compareTransforms();
        spl_cont.FollowSpline();
    }
}
