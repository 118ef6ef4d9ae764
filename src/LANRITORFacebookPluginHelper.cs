/*
 * Plain data classes for Facebook responses. LPIFBAppPermissions is filled by JsonFx from the
 * permissions response, and its public data array of LPIFBPermission entries is what the
 * permission checks search. The friend and picture classes are filled by hand in the plugin's
 * callbacks.
 */
using UnityEngine;
using System.Text;

public class LPIFBAppPermissions {
	public LPIFBPermission[] data = new LPIFBPermission[0];
	
	public LPIFBAppPermissions() {
	}
	
	/// <summary>
	/// Each entry is followed by LANRITORHelper.COMMA, so the result also ends with that separator.
	/// </summary>
	public override string ToString() {
		StringBuilder strBuilder = new StringBuilder();

		for(int i=0;i<this.data.Length;i++) {
			strBuilder.Append(this.data[i].ToString() + LANRITORHelper.COMMA);
		}

		return strBuilder.ToString();
	}
	
	
	/// <summary>
	/// Splits REQUIRED_PERMISSIONS_SCOPE on the characters of COMMA and fails on the first one not
	/// granted. With an empty data array, any required name gives false.
	/// </summary>
	public bool IsRequiredPermissionsAllGranted() {
		string[] arrPermissions = LPIFacebookPluginConfig.REQUIRED_PERMISSIONS_SCOPE.Split(LANRITORHelper.COMMA.ToCharArray());
		
		for(int i=0;i<arrPermissions.Length;i++) {
			if(IsPermissionGranted(arrPermissions[i]) == false)	{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Only the first entry with a matching name is checked, and its status must equal GRANTED
	/// exactly. A permission that is absent counts as not granted.
	/// </summary>
	public bool IsPermissionGranted(string permissionToCheck) {
		LPIFBPermission fbPerm  = null;
		for(int i=0;i<this.data.Length;i++) {
			fbPerm = this.data[i];
			
			if(fbPerm.permission.Equals(permissionToCheck)) {
				return (fbPerm.status.Equals(LANRITORHelper.GRANTED));
			}
		}
		
		return false;
	}
}

public class LPIFBPermission {
	public string permission = string.Empty;
	public string status = string.Empty;
	
	public LPIFBPermission() {
	}
	
	// permission:status
	public override string ToString() {
		return permission + LANRITORHelper.COLON + status;
	}
}

public class LPIFBFriend {
	public string id;
	public string name;
	
	public LPIFBFriend() {
	}
	
	public override string ToString() {
		return LANRITORHelper.ID + LANRITORHelper.COLON + id + LANRITORHelper.COMMA + LANRITORHelper.NAME + LANRITORHelper.COLON + name;
	}
}

public class LPIFBFriendProfilePics {
	public System.Collections.Generic.Dictionary<string, LPIFBUserProfilePic> data = new System.Collections.Generic.Dictionary<string, LPIFBUserProfilePic>();
	
	public LPIFBFriendProfilePics() {
	}
}

public class LPIFBUserProfilePic {
	public string id;
	public Texture2D texture2D;
	
	public LPIFBUserProfilePic() {
	}
}
