/*
 * Maps a nationality index to a country name and to an offset in the flag grid. The instance
 * property finds the scene object on first use and caches it; OnDisable clears the cache so the
 * next use searches again.
 */
using UnityEngine;

public class NationalityManager : MonoBehaviour
{
    // private static variable:
    static NationalityManager _instance = null;

    // public static property:
    public static NationalityManager instance
    {
        get
        {
            if ( _instance == null ) {
                // search the scene for an existing NationalityManager
                _instance = FindObjectOfType( typeof( NationalityManager ) ) as NationalityManager;
                
                // When no NationalityManager is found, the getter only logs and returns null, so
                // callers receive null.
                if ( _instance == null )
                    Debug.Log("Could not locate an NationalityManager object.  You have to have exactly one NationalityManager in the scene.");
            }
            
            return _instance;
        }
    }

    private void OnDisable()
    {
        _instance = null;
    }

    private string[] countries = new string[] {"Germany","Russia","Austria","United States","United Kingdom","Japan","Greece","Israel","Spain","Italy","China","Canada","Netherlands","Bouvet Island","Sweden","Portugal","Bulgaria","Belgium","Denmark","Latvia","?????","Poland","Slovenia","Thailand","Angola","Jordan","Iran","Saudi Arabia","Cuba","Cyprus","New Zealand","Niger","Bolivia","Brazil","Algeria","Liberia","South Africa","Nigeria","Saint Vincent","Pakistan","South Korea","Vietnam"};

    public string NationalityNameForNum(int num)
    {
        // num must be between 0 and NationalityCount() - 1; any other value makes the array index
        // throw.
        return countries[num];
    }

    public Vector2 FlagOffsetsForNum(int num) {
        int realNum = num;
        int yNum=0;
        // Flags sit six to a row: num 14 gives column 2 and row 2, so the offset is (170.67,
        // 146.29).
        while(realNum>=6) {
            realNum -= 6;
            yNum++;
        }

        return new Vector2(realNum*85.333336f,yNum*73.14286f);
    }

    public int NationalityCount() {
        return countries.Length;
    }
}
