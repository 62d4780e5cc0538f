/*
 * Checks a list of scenery area records against the file system. Validate first marks every record
 * valid, then marks invalid, with a message, each record whose Path is not an existing directory.
 * Messages collect in the shared list field, which Validate replaces on each call and then
 * returns, so a caller sees only that call's results. The directory check goes through an
 * IDirectoryWrap, so a substitute can be passed in place of the real file system.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SystemWrapper.IO;
using WelnoVex.General.Interfaces;
using WelnoVex.General.Messaging;

namespace WelnoVex.Flightsim.Scenery.Scanners
{

    public class SceneryConfigRepositoryValidator :IDatRepositoryValidator<SceneryAreaRecord>
    {
        /// <summary>
        /// Answers the directory existence checks; the parameterless constructor supplies the real
        /// file system.
        /// </summary>
        IDirectoryWrap directoryManager;
        private List<MessageArgs> list;

        public SceneryConfigRepositoryValidator()
        {
            directoryManager = new DirectoryWrap();
            Initialize();
        }

        public SceneryConfigRepositoryValidator(IDirectoryWrap pfileManager)
        {
            directoryManager = pfileManager;
            Initialize();
        }

        private void Initialize()
        {
            this.list = new List<MessageArgs>();
        }


        public List<MessageArgs> Validate(List<SceneryAreaRecord> repositoryList)
        {
            if (repositoryList == null)
            { 
                throw new ArgumentNullException("repositoryList","cannot be null"); 
            }

            list = new List<MessageArgs>();

            // An empty list returns a single Warning, and no record is touched.
            if (repositoryList.Count == 0)
            {
                list.Add(new MessageArgs(MessageType.Warning, "Repository is empty", string.Empty));
                return list;
            }

            foreach (SceneryAreaRecord area in repositoryList)
            {
                area.AreaIsValid = true;
                ValidatePath(area);
            }      
            
            return list;
        }


        /// <summary>
        /// Check the physical location exists on the file system
        /// </summary>
        /// <param name="area"></param>
        private void ValidatePath(SceneryAreaRecord area)
        {
            if (directoryManager.Exists(area.Path))
            {
                return;
            }

            area.AreaIsValid = false;
            // A missing path gives a Weak message, not a Warning, and the record stays in the list
            // flagged invalid.
            list.Add(new MessageArgs(MessageType.Weak, area.Path + " is not found and will not be processed", string.Empty));
        }
    }
}
