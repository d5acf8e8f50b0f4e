/*
 * Sorts the client's and the server's rule artifacts into added, modified, unchanged or removed by
 * comparing each current signature with the signature stored per uid in Signatures, then writes
 * refreshed signatures back. Analyze loads the stored table, or an empty one when forcePublish is
 * set, and recreates all eight collections. It then classifies server artifacts, then client
 * artifacts, and last finds stored ids that neither pass reported. Signatures and the collections
 * are null until Analyze runs, so it must precede the Add, Modify, rule-collection and Is/Are
 * members and Save. Save refreshes Signatures for the given ids and persists them with Version,
 * Language and QueryFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class StandardSyncStatusAnalyzer
    {
        /// <summary>
        /// These three uids are classified with the rule artifacts, but their signatures come from
        /// dedicated manager getters rather than from a descriptor.
        /// </summary>
        private const String BomId = "BusinessObjectModel";
        private const String RuleSetParametersId = "RulesetParameters";
        private const String UserSchemasId = "UserSchemas";

        /// <summary>
        /// Added and modified maps hold uid to current signature; removed and unchanged lists hold
        /// only the uid.
        /// </summary>
        private Dictionary<String, String> _addedClientArtifacts;
        private Dictionary<String, String> _addedServerArtifacts;
        private IRuleArtifactManager _clientManager;
        private Dictionary<String, String> _modifiedClientArtifacts;
        private Dictionary<String, String> _modifiedServerArtifacts;
        private List<String> _removedClientArtifacts;
        private List<String> _removedServerArtifacts;
        private IRuleArtifactManager _serverManager;
        private String _teamServerName;
        private List<String> _unchangedClientArtifacts;
        private List<String> _unchangedServerArtifacts;
        private int _version;

        public static StandardSyncStatusAnalyzer CreateStandardSyncStatusAnalyzer(String teamServerName, IRuleArtifactManager clientManager, IRuleArtifactManager serverManager)
        {
            // Only the name and the two managers are set here; every collection and Signatures
            // stay null until Analyze.
            return new StandardSyncStatusAnalyzer { _teamServerName = teamServerName, _clientManager = clientManager, _serverManager = serverManager };
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the uid is already in the map; use the Modify
        /// methods to insert or overwrite.
        /// </summary>
        public void AddClientAddedArtifact(String uid, String signature)
        {
            _addedClientArtifacts.Add(uid, signature);
        }

        public void AddClientModifiedArtifact(String uid, String signature)
        {
            _modifiedClientArtifacts.Add(uid, signature);
        }

        /// <summary>
        /// The unchanged and removed lists accept duplicates, so adding the same uid twice lists it
        /// twice.
        /// </summary>
        public void AddClientUnchangedArtifact(String uid)
        {
            _unchangedClientArtifacts.Add(uid);
        }

        public void AddServerAddedArtifact(String uid, String signature)
        {
            _addedServerArtifacts.Add(uid, signature);
        }

        public void AddServerModifiedArtifact(String uid, String signature)
        {
            _modifiedServerArtifacts.Add(uid, signature);
        }

        public void AddServerUnchangedArtifact(String uid)
        {
            _unchangedServerArtifacts.Add(uid);
        }

        /// <summary>
        /// The indexer overwrites an existing entry or inserts a new one, so this never throws on a
        /// duplicate uid.
        /// </summary>
        public void ModifyClientAddedArtifact(String uid, String signature)
        {
            _addedClientArtifacts[uid] = signature;
        }

        public void ModifyClientModifiedArtifact(String uid, String signature)
        {
            _modifiedClientArtifacts[uid] = signature;
        }

        public void ModifyServerAddedArtifact(String uid, String signature)
        {
            _addedServerArtifacts[uid] = signature;
        }

        public void ModifyServerModifiedArtifact(String uid, String signature)
        {
            _modifiedServerArtifacts[uid] = signature;
        }

        /// <summary>
        /// Keys is a live view, so it reflects later Add and Modify calls; the removed and
        /// unchanged properties return the lists themselves, which callers can change.
        /// </summary>
        public ICollection<String> AddedClientRules
        {
            get { return _addedClientArtifacts.Keys; }
        }

        public ICollection<String> AddedServerRules
        {
            get { return _addedServerArtifacts.Keys; }
        }

        public ICollection<String> ModifiedClientRules
        {
            get { return _modifiedClientArtifacts.Keys; }
        }

        public ICollection<String> ModifiedServerRules
        {
            get { return _modifiedServerArtifacts.Keys; }
        }

        public ICollection<String> RemovedClientRules
        {
            get { return _removedClientArtifacts; }
        }

        public ICollection<String> RemovedServerRules
        {
            get { return _removedServerArtifacts; }
        }

        public ICollection<String> UnchangedClientRules
        {
            get { return _unchangedClientArtifacts; }
        }

        public ICollection<String> UnchangedServerRules
        {
            get { return _unchangedServerArtifacts; }
        }

        /// <summary>
        /// Each StatusInfo keeps the client and the server signature last saved for a uid; it is
        /// replaced on every Analyze call.
        /// </summary>
        public Dictionary<String, StatusInfo> Signatures { get; private set; }

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string Language
        {
            get;
            set;
        }

        public string QueryFile
        {
            get;
            set;
        }

        /// <summary>
        /// These properties test only the server-side collections, so a client-side change to the
        /// same artifact leaves them false.
        /// </summary>
        public bool IsBomDeleted
        {
            get { return (_removedServerArtifacts.Contains(BomId)); }
        }

        public bool IsBomModified
        {
            get { return _modifiedServerArtifacts.ContainsKey(BomId); }
        }

        public bool IsBomNew
        {
            get { return _addedServerArtifacts.ContainsKey(BomId); }
        }

        public bool AreRuleSetParametersDeleted
        {
            get { return (_removedServerArtifacts.Contains(RuleSetParametersId)); }
        }

        public bool AreRuleSetParametersModified
        {
            get { return _modifiedServerArtifacts.ContainsKey(RuleSetParametersId); }
        }

        public bool AreRuleSetParametersNew
        {
            get { return _addedServerArtifacts.ContainsKey(RuleSetParametersId); }
        }

        public bool AreUserSchemasDeleted
        {
            get { return (_removedServerArtifacts.Contains(UserSchemasId)); }
        }

        public bool AreUserSchemasModified
        {
            get { return _modifiedServerArtifacts.ContainsKey(UserSchemasId); }
        }

        public bool AreUserSchemasNew
        {
            get { return _addedServerArtifacts.ContainsKey(UserSchemasId); }
        }

        /// <summary>
        /// Version, Language and QueryFile are captured before UpdateSignatures and restored after
        /// it, so SaveSignatures writes the values that were set when Save was entered.
        /// </summary>
        public void Save(string psxInputFile, List<String> modifiedArtifactIds, List<String> removedArtifactIds, TeamServerDriverFactory factory, IRuleArtifactManager manager, bool isPublishing)
        {
            int version = _version;
            String language = Language;
            String query = QueryFile;
            UpdateSignatures(modifiedArtifactIds, removedArtifactIds);
            _version = version;
            Language = language;
            QueryFile = query;
            SynchronizationStatusManager.SaveSignatures(psxInputFile, _teamServerName, Signatures, _version, Language, QueryFile, factory, manager.SpecificSynchronizationProperties, isPublishing);
        }

        /// <summary>
        /// With forcePublish the stored table is empty, so every artifact with a current signature
        /// is classed as added and none as removed or unchanged.
        /// </summary>
        public void Analyze(string psxFile, TeamServerDriverFactory factory, bool forcePublish)
        {
            Signatures = forcePublish ? new Dictionary<String, StatusInfo>() : SynchronizationStatusManager.ReadSignatures(psxFile, _teamServerName, factory);
            _addedClientArtifacts = new Dictionary<String, String>();
            _addedServerArtifacts = new Dictionary<String, String>();
            _modifiedClientArtifacts = new Dictionary<String, String>();
            _modifiedServerArtifacts = new Dictionary<String, String>();
            _removedClientArtifacts = new List<String>();
            _removedServerArtifacts = new List<String>();
            _unchangedClientArtifacts = new List<String>();
            _unchangedServerArtifacts = new List<String>();
            // The removal searches run after both passes because an id counts as gone only if no
            // pass placed it in any of that side's four collections.
            AnalyseServerArtifacts();
            AnalyseClientArtifacts();
            FindRemovedServerArtifacts();
            FindRemovedClientArtifacts();
        }

        private void AnalyseClientArtifacts()
        {
            IEnumerable<RuleArtifactDescriptor> ruleArtifacts = _clientManager.GetRuleArtifactDescriptors(new Notification(), null);
            foreach (RuleArtifactDescriptor desc in ruleArtifacts)
            {
                string id = desc.Id;
                String signature = _clientManager.GetSignature(desc);
                // The lambdas route results into the client collections, and getSignature picks
                // ClientSignature, so the comparison is against the client's stored value only; an
                // id listed twice throws on the second modified or added insert.
                AnalyseSignature(id, signature, info => info.ClientSignature, uid => _unchangedClientArtifacts.Add(uid), (uid, sig) => _modifiedClientArtifacts.Add(uid, sig), (uid, sig) => _addedClientArtifacts.Add(uid, sig), uid => _removedClientArtifacts.Add(uid));
            }

            // The special artifacts go through the same decision as rules, with their current
            // signature taken from the client manager's dedicated getters.
            AnalyseSpecialArtifacts(BomId, _clientManager.GetBomSignature, info => info.ClientSignature, uid => _unchangedClientArtifacts.Add(uid), (uid, sig) => _modifiedClientArtifacts.Add(uid, sig), (uid, sig) => _addedClientArtifacts.Add(uid, sig), uid => _removedClientArtifacts.Add(uid));
            AnalyseSpecialArtifacts(RuleSetParametersId, _clientManager.GetRulesetParametersSignature, info => info.ClientSignature, uid => _unchangedClientArtifacts.Add(uid), (uid, sig) => _modifiedClientArtifacts.Add(uid, sig), (uid, sig) => _addedClientArtifacts.Add(uid, sig), uid => _removedClientArtifacts.Add(uid));
            AnalyseSpecialArtifacts(UserSchemasId, _clientManager.GetUserSchemasSignature, info => info.ClientSignature, uid => _unchangedClientArtifacts.Add(uid), (uid, sig) => _modifiedClientArtifacts.Add(uid, sig), (uid, sig) => _addedClientArtifacts.Add(uid, sig), uid => _removedClientArtifacts.Add(uid));
        }

        private void AnalyseServerArtifacts()
        {
            IEnumerable<RuleArtifactDescriptor> ruleArtifacts = _serverManager.GetRuleArtifactDescriptors(new Notification(), null);
            foreach (RuleArtifactDescriptor desc in ruleArtifacts)
            {
                String id = desc.Id;
                String signature = _serverManager.GetSignature(desc);
                // Same classification as the client pass, but against ServerSignature and into the
                // server collections.
                AnalyseSignature(id, signature, info => info.ServerSignature, uid => _unchangedServerArtifacts.Add(uid), (uid, sig) => _modifiedServerArtifacts.Add(uid, sig), (uid, sig) => _addedServerArtifacts.Add(uid, sig), uid => _removedServerArtifacts.Add(uid));
            }

            AnalyseSpecialArtifacts(BomId, _serverManager.GetBomSignature, info => info.ServerSignature, uid => _unchangedServerArtifacts.Add(uid), (uid, sig) => _modifiedServerArtifacts.Add(uid, sig), (uid, sig) => _addedServerArtifacts.Add(uid, sig), uid => _removedServerArtifacts.Add(uid));
            AnalyseSpecialArtifacts(RuleSetParametersId, _serverManager.GetRulesetParametersSignature, info => info.ServerSignature, uid => _unchangedServerArtifacts.Add(uid), (uid, sig) => _modifiedServerArtifacts.Add(uid, sig), (uid, sig) => _addedServerArtifacts.Add(uid, sig), uid => _removedServerArtifacts.Add(uid));
            AnalyseSpecialArtifacts(UserSchemasId, _serverManager.GetUserSchemasSignature, info => info.ServerSignature, uid => _unchangedServerArtifacts.Add(uid), (uid, sig) => _modifiedServerArtifacts.Add(uid, sig), (uid, sig) => _addedServerArtifacts.Add(uid, sig), uid => _removedServerArtifacts.Add(uid));
        }

        /// <summary>
        /// Example with a stored signature "a": a current "a" is unchanged, a current "b" is
        /// modified with "b", and a null is removed; with nothing stored, a current "b" is added
        /// with "b", and a null is recorded nowhere.
        /// </summary>
        private void AnalyseSignature(string uid, string actualSignature, Func<StatusInfo, String> getSignature, Action<string> addUnchanged, Action<string, string> addModified, Action<string, string> addAdded, Action<string> addRemoved)
        {
            // Only a null stored value means "never recorded". UpdateSignature stores null for a
            // side that had no signature, so a later signature there reads as added.
            bool hasSignature = Signatures.ContainsKey(uid) && getSignature(Signatures[uid]) != null;
            if (actualSignature == null)
            {
                if (hasSignature)
                {
                    addRemoved(uid);
                }
            }
            else
            {
                if (hasSignature)
                {
                    // The comparison is ordinal, so signatures must match character for character,
                    // including case.
                    if (String.CompareOrdinal(actualSignature, getSignature(Signatures[uid])) == 0)
                    {
                        addUnchanged(uid);
                    }
                    else
                    {
                        addModified(uid, actualSignature);
                    }
                }
                else
                {
                    addAdded(uid, actualSignature);
                }
            }
        }

        private void AnalyseSpecialArtifacts(String uid, Func<String> signatureRetriever, Func<StatusInfo, String> getSignature, Action<string> addUnchanged, Action<string, string> addModified, Action<string, string> addAdded, Action<string> addRemoved)
        {
            // The retriever is invoked once here, and its result is compared like any rule
            // signature.
            AnalyseSignature(uid, signatureRetriever(), getSignature, addUnchanged, addModified, addAdded, addRemoved);
        }

        // Find deleted client artifacts: compare signatures.
        private void FindRemovedClientArtifacts()
        {
            // This catches ids with a stored client signature that the client pass never saw at
            // all. Example: "r1" is stored with client signature "x", but the client manager no
            // longer lists it, so "r1" is added as removed.
            foreach (String uid in Signatures.Keys)
            {
                if (Signatures.ContainsKey(uid))
                {
                    // List.Contains scans linearly, so this check costs time proportional to the
                    // unchanged and removed list sizes for each stored id.
                    if ((Signatures[uid].ClientSignature != null) && !_addedClientArtifacts.ContainsKey(uid) && !_modifiedClientArtifacts.ContainsKey(uid) && !_unchangedClientArtifacts.Contains(uid) && !_removedClientArtifacts.Contains(uid))
                    {
                        _removedClientArtifacts.Add(uid);
                    }
                }
            }
        }

        // Find deleted server artifacts: compare signatures.
        private void FindRemovedServerArtifacts()
        {
            // The server-side counterpart of the client search, using ServerSignature and the
            // server collections.
            foreach (String uid in Signatures.Keys)
            {
                if (Signatures.ContainsKey(uid))
                {
                    if ((Signatures[uid].ServerSignature != null) && !_addedServerArtifacts.ContainsKey(uid) && !_modifiedServerArtifacts.ContainsKey(uid) && !_unchangedServerArtifacts.Contains(uid) && !_removedServerArtifacts.Contains(uid))
                    {
                        _removedServerArtifacts.Add(uid);
                    }
                }
            }
        }

        private void RemoveSignature(String uid)
        {
            // Removing a uid that is not in the table just returns false and does not throw.
            Signatures.Remove(uid);
        }

        private void UpdateSignature(String uid)
        {
            bool exists = Signatures.ContainsKey(uid);
            // An entry already present is not added again below; a new entry is added once both
            // signatures are set.
            StatusInfo info = exists ? Signatures[uid] : new StatusInfo();
            // Both sides are refreshed from the current managers, and a missing signature is
            // stored as null.
            info.ClientSignature = _clientManager.GetSignature(uid);
            info.ServerSignature = _serverManager.GetSignature(uid);
            if (!exists)
            {
                Signatures.Add(uid, info);
            }
        }

        private void UpdateSignatures(IEnumerable<String> modifiedArtifactIds, IEnumerable<String> removedArtifactIds)
        {
            // Modified ids are refreshed before removed ids are dropped, so an id in both lists
            // ends up absent from the table.
            foreach (String id in modifiedArtifactIds)
            {
                UpdateSignature(id);
            }
            foreach (String id in removedArtifactIds)
            {
                RemoveSignature(id);
            }
            // Remove items that are neither in the server nor in the client repository.
            var itemsToRemove = new List<Object>();
            // Ids are collected first and removed in a second loop, because changing a Dictionary
            // while enumerating its Keys throws InvalidOperationException. For example, an id
            // refreshed above with null on both sides is purged here.
            foreach (String id in Signatures.Keys)
            {
                if ((_clientManager.GetSignature(id) == null) && (_serverManager.GetSignature(id) == null))
                {
                    itemsToRemove.Add(id);
                }
            }
            foreach (Object id in itemsToRemove)
            {
                Signatures.Remove((String)id);
            }
        }

    }
}
