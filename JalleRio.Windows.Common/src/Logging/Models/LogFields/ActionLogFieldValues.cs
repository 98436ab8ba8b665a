/*
 * Names the actions a log entry can record. Each member carries a LogFieldValue attribute holding
 * a lower-case string, usually snake_case, and code that reads the attribute gets that string
 * rather than the member name. Members have no explicit numbers, so each takes its place in the
 * declaration order, counting from zero. Inserting a member anywhere but the end changes the
 * number of every member after it, which affects any code that stores or compares these values as
 * integers. A few strings are shared by two members, so the text alone cannot always say which
 * member produced it.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum ActionLogFieldValues
    {
        /// <summary>
        /// Select is declared first, so it is 0: an unset ActionLogFieldValues field or
        /// default(ActionLogFieldValues) reads as Select, not None or Unknown.
        /// </summary>
        [LogFieldValue("select")]
        Select,
        [LogFieldValue("confirm")]
        Confirm,
        [LogFieldValue("refresh")]
        Refresh,
        [LogFieldValue("delete")]
        Delete,
        [LogFieldValue("sync")]
        Sync,
        [LogFieldValue("rename")]
        Rename,
        /// <summary>
        /// Capitals in the member name become underscores in the string, for example OpenForPresent
        /// gives open_for_present, but this rule does not hold for every member below.
        /// </summary>
        [LogFieldValue("open_for_present")]
        OpenForPresent,
        [LogFieldValue("open_for_edit")]
        OpenForEdit,
        [LogFieldValue("open")]
        Open,
        [LogFieldValue("display")]
        Display,
        [LogFieldValue("start")]
        Start,
        /// <summary>
        /// The string is shorter than the member name (auth for Authentication), so it cannot be
        /// rebuilt from the name and has to be read from the attribute.
        /// </summary>
        [LogFieldValue("auth")]
        Authentication,
        [LogFieldValue("login")]
        Login,
        [LogFieldValue("fill")]
        Fill,
        [LogFieldValue("cancel")]
        Cancel,
        [LogFieldValue("save")]
        Save,
        /// <summary>
        /// save_finished is a separate value from save, so starting and completing a save log as
        /// two distinct strings.
        /// </summary>
        [LogFieldValue("save_finished")]
        SaveFinished,
        [LogFieldValue("download")]
        Download,
        [LogFieldValue("load")]
        Load,
        [LogFieldValue("check")]
        Check,
        [LogFieldValue("deploy")]
        Deploy,
        [LogFieldValue("remind_later")]
        RemindLater,
        [LogFieldValue("close")]
        Close,
        [LogFieldValue("parse")]
        Parse,
        [LogFieldValue("validate")]
        Validate,
        [LogFieldValue("update")]
        Update,
        [LogFieldValue("send")]
        Send,
        /// <summary>
        /// Initialize logs as init, another case where the name and the string differ.
        /// </summary>
        [LogFieldValue("init")]
        Initialize,
        [LogFieldValue("convert")]
        Convert,
        [LogFieldValue("copy")]
        Copy,
        [LogFieldValue("create")]
        Create,
        [LogFieldValue("execute")]
        Execute,
        [LogFieldValue("upload")]
        Upload,
        [LogFieldValue("restart")]
        Restart,
        [LogFieldValue("select_both")]
        SelectBoth,
        [LogFieldValue("select_online")]
        SelectOnline,
        [LogFieldValue("select_local")]
        SelectLocal,
        [LogFieldValue("open_conflict_options")]
        OpenConflictOptions,
        [LogFieldValue("export")]
        Export,
        [LogFieldValue("export_finished")]
        ExportFinished,
        [LogFieldValue("import")]
        Import,
        /// <summary>
        /// The member name has Import in it but the string does not: open_pez_conflict_options.
        /// </summary>
        [LogFieldValue("open_pez_conflict_options")]
        OpenImportPezConflictOptions,
        [LogFieldValue("connect")]
        Connect,
        [LogFieldValue("make_a_copy")]
        MakeACopy,
        /// <summary>
        /// make_a_copy_step and make_a_copy are two separate members with separate strings,
        /// although one string begins with the other.
        /// </summary>
        [LogFieldValue("make_a_copy_step")]
        MakeACopyStep,
        [LogFieldValue("send_invalid_synced_version")]
        SendInvalidSyncedVersion,
        [LogFieldValue("click")]
        Click,
        [LogFieldValue("change")]
        Change,
        [LogFieldValue("discard")]
        Discard,
        [LogFieldValue("open_local_copy")]
        OpenLocalCopy,
        [LogFieldValue("open_online")]
        OpenOnline,
        [LogFieldValue("reload_without_coedit")]
        ReloadWithoutCoedit,
        [LogFieldValue("connection")]
        Connection,
        /// <summary>
        /// Logged without the Lorvino word that the member name carries.
        /// </summary>
        [LogFieldValue("add_to_folder")]
        AddLorvinoToFolder,
        [LogFieldValue("remove_from_folder")]
        RemoveLorvinoFromFolder,
        [LogFieldValue("list_folders")]
        ListFolders,
        /// <summary>
        /// This label uses the word "prezis" even though the member names elsewhere use Lorvino,
        /// so the logged text cannot be derived from the member name.
        /// </summary>
        [LogFieldValue("list_prezis_in_folder")]
        ListPrezisInFolder,
        /// <summary>
        /// HelpRequested logs as help_request. HelpClicked further down is a different value, with
        /// the string help_clicked.
        /// </summary>
        [LogFieldValue("help_request")]
        HelpRequested,
        [LogFieldValue("logout")]
        Logout,
        [LogFieldValue("choose")]
        Choose,
        [LogFieldValue("go_to")]
        GoTo,
        /// <summary>
        /// The lower-case member join further down carries the same string, so both members produce
        /// identical text while having different numbers.
        /// </summary>
        [LogFieldValue("join")]
        Join,
        [LogFieldValue("finish")]
        Finish,
        [LogFieldValue("load_lorvino_descriptors")]
        LoadLorvinoDescriptors,
        [LogFieldValue("deserialize_lorvino_descriptors")]
        DeserializeLorvinoDescriptors,
        /// <summary>
        /// robust_write and robust_recover form a pair. The later members WriteFaliure and
        /// FaliureRecover carry their own, different strings.
        /// </summary>
        [LogFieldValue("robust_write")]
        RobustWrite,
        [LogFieldValue("robust_recover")]
        RobustRecover,
        [LogFieldValue("save_before_closing_editor")]
        SaveBeforeClosingEditor,
        [LogFieldValue("find")]
        Find,
        /// <summary>
        /// The registry failures appear twice under different strings: save_to_registry_failed
        /// here, and cant_be_saved_to_registry further down.
        /// </summary>
        [LogFieldValue("save_to_registry_failed")]
        SaveToRegistryFailed,
        [LogFieldValue("read_from_registry_failed")]
        ReadFromRegistryFailed,
        [LogFieldValue("retry")]
        Retry,
        [LogFieldValue("upload_to_coedit_server")]
        UploadToCoeditServer,
        [LogFieldValue("show")]
        Show,
        [LogFieldValue("report")]
        Report,
        [LogFieldValue("link_create")]
        LinkCreate,
        [LogFieldValue("link_revoke")]
        LinkRevoke,
        [LogFieldValue("link_update")]
        LinkUpdate,
        [LogFieldValue("analytics_fail")]
        AnalyticsFail,
        [LogFieldValue("link_generate")]
        LinkGenerate,
        [LogFieldValue("open_lorvino_analytics")]
        OpenLorvinoAnalytics,
        [LogFieldValue("open_online_preview")]
        OpenOnlinePreview,
        [LogFieldValue("link_rename")]
        LinkRename,
        [LogFieldValue("done")]
        Done,
        [LogFieldValue("add")]
        Add,
        [LogFieldValue("remove")]
        Remove,
        [LogFieldValue("receive")]
        Receive,
        [LogFieldValue("edit")]
        Edit,
        [LogFieldValue("convert_flv_media")]
        ConvertFlvMedia,
        [LogFieldValue("show_in_explorer")]
        ShowInExplorer,
        [LogFieldValue("cleanup_at_init")]
        CleanupAtInit,
        [LogFieldValue("back")]
        Back,
        [LogFieldValue("contact_sales")]
        ContactSales,
		[LogFieldValue("available")]
		Available,
        [LogFieldValue("ignore")]
	    Ignore,
        [LogFieldValue("wait")]
        Wait,
        [LogFieldValue("select_details")]
        SelectDetails,
        [LogFieldValue("page_load")]
        PageLoad,
        [LogFieldValue("leave")]
        Leave,
        [LogFieldValue("switch")]
        Switch,
        [LogFieldValue("upgrade")]
        Upgrade,
        [LogFieldValue("hover_over")]
        HoverOver,
        [LogFieldValue("initiate_association")]
        InitiateAssociation,
        [LogFieldValue("associate")]
        Associate,
        [LogFieldValue("conflict")]
        Conflict,
        [LogFieldValue("enter")]
        Enter,
        [LogFieldValue("next_step")]
        NextStep,
        [LogFieldValue("previous_step")]
        PreviousStep,
        [LogFieldValue("navigation")]
        Navigation,
        [LogFieldValue("exit")]
        Exit,
        [LogFieldValue("boxfish_switch")]
        BoxfishSwitch,
        [LogFieldValue("show_template")]
        ShowTemplate,
        [LogFieldValue("close_preview")]
        ClosePreview,
        [LogFieldValue("close_template_chooser")]
        CloseTemplateChooser,
        [LogFieldValue("use_this_template")]
        UseThisTemplate,
        [LogFieldValue("play")]
        Play,
        [LogFieldValue("change_volume")]
        ChangeVolume,
        [LogFieldValue("mute")]
        Mute,
        [LogFieldValue("unmute")]
        Unmute,
        [LogFieldValue("seek")]
        Seek,
        [LogFieldValue("pause")]
        Pause,
        [LogFieldValue("jump_to")]
        JumpTo,
        [LogFieldValue("filter")]
        Filter,
        [LogFieldValue("clear")]
        Clear,
        [LogFieldValue("active_time")]
        ActiveTime,
        [LogFieldValue("loading_time")]
        LoadingTime,
        /// <summary>
        /// The member is spelled UnChanged with a capital C, but its string is all lower case:
        /// unchanged.
        /// </summary>
        [LogFieldValue("unchanged")]
        UnChanged,
        [LogFieldValue("call")]
        Call,
        [LogFieldValue("try_download")]
        TryDownload,
        [LogFieldValue("list_check")]
        ListCheck,
        [LogFieldValue("get_latest")]
        GetLatest,
        /// <summary>
        /// The string copies the member name's spelling letter for letter. Searches for this action
        /// must use the string exactly as written here.
        /// </summary>
        [LogFieldValue("write_faliure")]
        WriteFaliure,
        [LogFieldValue("faliure_recover")]
        FaliureRecover,
        [LogFieldValue("cant_be_saved_to_registry")]
        CantBeSavedToRegistry,
        [LogFieldValue("cant_be_read_from_registry")]
        CantBeReadFromRegistry,
        [LogFieldValue("unavailable")]
        Unavailable,
        [LogFieldValue("cant_be_read")]
        CantBeRead,
        [LogFieldValue("cant_be_deserialized")]
        CantBeDeserialized,
        [LogFieldValue("user_action")]
        UserAction,
        [LogFieldValue("dialog")]
        Dialog,
        /// <summary>
        /// None is a real member with its own string, none. Because it sits far down the list its
        /// number is not 0, so it is not the enum's default.
        /// </summary>
        [LogFieldValue("none")]
        None,
        [LogFieldValue("searched")]
        Searched,
        [LogFieldValue("filtered")]
        Filtered,
        /// <summary>
        /// AddToFolder carries the same string as AddLorvinoToFolder above, so the two members
        /// differ only in their numbers, not in the text they carry.
        /// </summary>
        [LogFieldValue("add_to_folder")]
        AddToFolder,
        /// <summary>
        /// RemoveFromFolder and RemoveLorvinoFromFolder above both carry remove_from_folder.
        /// </summary>
        [LogFieldValue("remove_from_folder")]
        RemoveFromFolder,
        [LogFieldValue("follow")]
        Follow,
        [LogFieldValue("present")]
        Present,
        [LogFieldValue("context_menu")]
        ContextMenu,
        [LogFieldValue("lorvino")]
        Lorvino,
        [LogFieldValue("unknown")]
        Unknown,
        [LogFieldValue("read")]
        Read,
        [LogFieldValue("help_clicked")]
        HelpClicked,
        [LogFieldValue("logout_clicked")]
        LogoutClicked,
        /// <summary>
        /// Selected, Clicked, Cancelled, Confirmed and Opened carry past-tense strings that differ
        /// from select, click, cancel, confirm and open. Each verb therefore has two values.
        /// </summary>
        [LogFieldValue("selected")]
        Selected,
        [LogFieldValue("clicked")]
        Clicked,
        [LogFieldValue("cancelled")]
        Cancelled,
        [LogFieldValue("confirmed")]
        Confirmed,
        [LogFieldValue("opened")]
        Opened,
        [LogFieldValue("import_conflict")]
        ImportConflict,
        [LogFieldValue("import_choose")]
        ImportChoose,
        [LogFieldValue("button")]
        Button,
        [LogFieldValue("link")]
        Link,
        [LogFieldValue("rename_folder_start")]
        RenameFolderStart,
        [LogFieldValue("rename_folder_keypress")]
        RenameFolderKeypress,
        [LogFieldValue("rename_folder_end")]
        RenameFolderEnd,
        [LogFieldValue("sidebar_create_folder")]
        SidebarCreateFolder,
        [LogFieldValue("copy_button_clicked")]
        CopyButtonClicked,
        [LogFieldValue("loaded")]
        Loaded,
        [LogFieldValue("copied")]
        Copied,
        [LogFieldValue("updated")]
        Updated,
        [LogFieldValue("checked_changed")]
        CheckedChanged,
        /// <summary>
        /// The string is the member name in lower case.
        /// </summary>
        [LogFieldValue("prst_strt")]
        PRST_STRT,
        /// <summary>
        /// This lower-case member has the same string as Join. C# identifiers are case-sensitive,
        /// so both names can exist, and their numbers differ, so a switch can list both.
        /// </summary>
        [LogFieldValue("join")]
        join,
        [LogFieldValue("delete_folder_from_content_folder")]
        DeleteFolderFromContentFolder,
        [LogFieldValue("lorvino_descriptor_is_empty")]
        LorvinoDescriptorIsEmpty,
        [LogFieldValue("lorvino_is_deserialised_to_null")]
        LorvinoIsDeserialisedToNull,
        [LogFieldValue("click_new_lorvino")]
        ClickNewLorvino,
        /// <summary>
        /// The capitals in AttemptSYNC do not carry into the string, which is attempt_sync.
        /// </summary>
        [LogFieldValue("attempt_sync")]
        AttemptSYNC,
        [LogFieldValue("started")]
        Started,
        [LogFieldValue("start_priority_sync")]
        StartPrioritySync,
        [LogFieldValue("finish_priority_sync")]
        FinishPrioritySync,
        [LogFieldValue("displayed")]
        Displayed,
        [LogFieldValue("closed")]
        Closed,
        [LogFieldValue("change_folder_title")]
        ChangeFolderTitle,
        [LogFieldValue("change_folder_title_modified")]
        ChangeFolderTitleModified,
        [LogFieldValue("change_folder_title_canceled")]
        ChangeFolderTitleCanceled,
        [LogFieldValue("create_folder")]
        CreateFolder,
        [LogFieldValue("access_item")]
        AccessItem,
        [LogFieldValue("toggle_state")]
        ToggleState,
        [LogFieldValue("preview")]
        Preview,

        /// <summary>
        /// The coedit_ and conflict_resolved_as_ strings share prefixes, but each full string is
        /// still a value of its own.
        /// </summary>
        [LogFieldValue("coedit_apply_online_changes_only")]
        CoeditApplyOnlineChangesOnly,
        [LogFieldValue("coedit_online_changes")]
        CoeditOnlineChanges,
        [LogFieldValue("coedit_sync_conflict")]
        CoeditSyncConflict,
        [LogFieldValue("conflict_display_dialog")]
        ConflictDisplayDialog,
        [LogFieldValue("conflict_resolved_as_keep_both")]
        ConflictResolvedAsKeepBoth,
        [LogFieldValue("conflict_resolved_as_keep_offline_version")]
        ConflictResolvedAsKeepOfflineVersion,
        [LogFieldValue("conflict_resolved_as_keep_online_version")]
        ConflictResolvedAsKeepOnlineVersion,
        /// <summary>
        /// Dropped_NotNeeded logs as dropped_notneeded: the underscore in the name is kept, but
        /// NotNeeded is not split. A general name-to-snake_case rule would therefore give a
        /// different string.
        /// </summary>
        [LogFieldValue("dropped_notneeded")]
        Dropped_NotNeeded,
        [LogFieldValue("dropped_technicalerror")]
        Dropped_TechnicalError,
        [LogFieldValue("finish_make_offline_copy")]
        FinishMakeOfflineCopy,
        [LogFieldValue("make_conflict_copy_and_open_it")]
        MakeConflictCopyAndOpenIt,
        [LogFieldValue("make_offline_copy_and_open_it")]
        MakeOfflineCopyAndOpenIt,
        [LogFieldValue("reviewed")]
        Reviewed,
        /// <summary>
        /// ShouldNot logs as should_not.
        /// </summary>
        [LogFieldValue("should_not")]
        ShouldNot,
        [LogFieldValue("update_ask_for_installation")]
        UpdateAskForInstallation,
        [LogFieldValue("update_install")]
        UpdateInstall,
        /// <summary>
        /// This is the last member. New members added after it leave the numbers of all earlier
        /// members unchanged.
        /// </summary>
        [LogFieldValue("update_postpone")]
        UpdatePostpone,
    }
}
