using UnityEditor;
using UnityEditor.XCodeEditor;

namespace UnityEditor.XCodeEditor
{
	/// <summary>
	/// Tree enum used for specifing paths of references within the XCode project structure
	/// </summary>
    public enum TreeEnum
    {  
		/// <summary>
		/// Later members take implicit values counting up from 0, so SOURCE_ROOT is 5; inserting or
		/// reordering members shifts every value after the change.
		/// </summary>
		ABSOLUTE            = 0, 					//!< Absolute, Used to specify absolute path within the project to reference
        GROUP,        							//!< Group, Specify group within the folder structure of the project
		BUILT_PRODUCTS_DIR,	// Used for products   	//!< Built products directory, used for specifying products that are built by the product eg a static library
		DEVELOPER_DIR,      // Used for tools       //!< Developer directory 
		SDKROOT,            //						//!< SDK used to specify for the project
		SOURCE_ROOT,        // Used for project		//!< Source root of the project
    }
}
