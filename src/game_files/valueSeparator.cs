/*
 * Adds comma thousands separators to a numeric string, inserting at fixed positions chosen by its
 * length. Strings shorter than 4 or longer than 12 characters come back unchanged.
 */
using UnityEngine;

public class ValueSeparator : MonoBehaviour
{
    
	public static string getSeparatedValue(string x){
		
			if(x.Length<4)return x;
			
			// Each later position counts the commas already inserted: for "1234567", a comma at 1
			// gives "1,234567", and the next at 5 gives "1,234,567".
			if(x.Length<5)x = x.Insert(1,",");
            else
            if(x.Length<6)x = x.Insert(2,",");
            else
            if(x.Length<7)x = x.Insert(3,",");
            else
            if(x.Length<8){x = x.Insert(1,",");
            x = x.Insert(5,",");}
            else
            if(x.Length<9){x = x.Insert(2,",");
            x = x.Insert(6,",");}
            else
            if(x.Length<10){x = x.Insert(3,",");
            x = x.Insert(7,",");}
            else
            if(x.Length<11){x = x.Insert(1,",");
            x = x.Insert(5,",");
            x = x.Insert(9,",");}
            else
            if(x.Length<12){x = x.Insert(2,",");
            x = x.Insert(6,",");
            x = x.Insert(10,",");}
            else
            if(x.Length<13){x = x.Insert(3,",");
            x = x.Insert(7,",");
            x = x.Insert(11,",");}
			
			return x;
	}
    
}
