/*
 * Finds the configuration whose bundleID matches the app's bundle identifier, then its platform
 * entry for the running platform, and Awake exposes the component as Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class Configurator : MonoBehaviour
{
    public List<Configuration> configurations;
    
    
    public static Configurator Instance { get; private set; }
    
    /// <summary>
    /// Returns the first match in list order, or logs an error and returns null.
    /// </summary>
    public Configuration CurrentConfiguration { 
        get { 
            foreach(Configuration conf in configurations)
            {
                if(BundleUtilities.BundleIdentifier == conf.bundleID)
                    return conf;
            }
            Debug.LogError("Configuration error, please check settings");
            return null;
        }
    }
    
    public static RuntimePlatform Platform {
        get { return Application.platform; }      
    }

    public PlatformConfiguration PlatformConfiguration { 
        get { 
    		Configuration config = this.CurrentConfiguration;
    		// Null when no entry matches the running platform.
    		return config.platformConfigs.FirstOrDefault(platformConfig => Platform == platformConfig.platform);
    	} 
    }
    
    
    void Awake ()
    {
        // Each Awake overwrites this, so the last instance to wake wins.
        Instance = this;
    }
}
