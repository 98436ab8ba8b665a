/*
 * Names the screens, controls, files and subsystems a log entry is about. Each member maps through
 * LogFieldValue to a fixed string, mostly lower-case snake_case. The #region blocks only group
 * members for the editor. Several region names appear twice (Preview, MediaFile, Analytics,
 * Coedit, Settings), and none of them affects the values. Numbers follow declaration order from
 * zero, so FilterSelector, not None, is the default, and inserting anywhere but the end renumbers
 * every later member. Some strings are shared by two members, or with ActionLogFieldValues and
 * FeatureLogFieldValues.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum ObjectLogFieldValues
    {
        #region FilterSelector

        /// <summary>
        /// FilterSelector is declared first, so it is 0 and is what an unset field holds. Its
        /// string, filterselector, has no underscore.
        /// </summary>
        [LogFieldValue("filterselector")]
        FilterSelector,

        #endregion

        #region DeleteDialog

        [LogFieldValue("delete_dialog")]
        DeleteDialog,
        #endregion

        #region LorvinoList

        [LogFieldValue("lorvino_list")]
        LorvinoList,

        [LogFieldValue("remote_lorvino")]
        RemoteLorvino,

        [LogFieldValue("remote_folder")]
        RemoteFolder,
        #endregion

        #region LorvinoTitle

        /// <summary>
        /// Uses "lorvino" in the logged text while the member name says Lorvino.
        /// </summary>
        [LogFieldValue("prezititlechange")]
        LorvinoTitleChange,

        #endregion

        #region FolderTitle

        /// <summary>
        /// The title-change strings run their words together (foldertitlechange), unlike most
        /// strings in this enum.
        /// </summary>
        [LogFieldValue("foldertitlechange")]
        FolderTitleChange,

        #endregion FolderTitle

        #region Lorvino

        /// <summary>
        /// The string lorvino is also carried by LORVINO further down, so both members produce the
        /// same text.
        /// </summary>
        [LogFieldValue("lorvino")]
        Lorvino,

        #endregion

        #region Search

        [LogFieldValue("searchresults")]
        SearchResults,

        [LogFieldValue("search")]
        Search,

        #endregion

        #region LoginButton

        [LogFieldValue("user")]
        User,

        [LogFieldValue("login_button")]
        LoginButton,
        #endregion
		
		#region Preview

        /// <summary>
        /// The member says Lorvino but the string is prezipreviews, so the text cannot be derived
        /// from the name. LorvinoPreview further down is a separate value, with the string
        /// lorvino_preview.
        /// </summary>
        [LogFieldValue("prezipreviews")]
        LorvinoPreviews,

        #endregion

        #region Font

        [LogFieldValue("fontlist")]
        FontList,

        [LogFieldValue("font")]
        Font,

        #endregion

        #region Updates

        [LogFieldValue("update")]
        Update,

        [LogFieldValue("no_update")]
        NoUpdate,

        [LogFieldValue("update_notification")]
        UpdateNotification,

        /// <summary>
        /// This is one of the few strings here with capital letters (update_XML). A case-sensitive
        /// comparison will not match update_xml to it.
        /// </summary>
        [LogFieldValue("update_XML")]
        UpdateXml,

        [LogFieldValue("application")]
        Application,

        [LogFieldValue("updater")]
        Updater,
        #endregion

        #region Rendering

        [LogFieldValue("warning")]
        Warning,

        [LogFieldValue("rendering")]
        Rendering,

        [LogFieldValue("flash_rendering")]
        FlashRendering,
        #endregion

        #region Xml

        /// <summary>
        /// The string is all capitals, XML, while the member is written Xml.
        /// </summary>
        [LogFieldValue("XML")]
        Xml,

        #endregion

        #region MediaFile

        [LogFieldValue("media_availability")]
        MediaAvailability,

        [LogFieldValue("online_media_availability")]
        OnlineMediaAvailability,

        [LogFieldValue("media_files")]
        MediaFiles,
        #endregion

        #region Preview

        /// <summary>
        /// This is the second Preview region. Repeating a region name is allowed because regions
        /// only fold text in the editor.
        /// </summary>
        [LogFieldValue("preview")]
        Preview,

        #endregion

        #region Folder

        [LogFieldValue("folder")]
        Folder,
        #endregion

        #region Sync

        [LogFieldValue("syncjob")]
        Syncjob,

        #endregion

        #region Hash

        [LogFieldValue("online_hash")]
        OnlineHash,
        #endregion

        #region MediaFile

        [LogFieldValue("media_file")]
        MediaFile,
        #endregion

        #region Pitch

        [LogFieldValue("logo")]
        Logo,

        [LogFieldValue("language")]
        Language,

        /// <summary>
        /// The string puts the words in the opposite order to the name: options_conflict for
        /// ConflictOptions.
        /// </summary>
        [LogFieldValue("options_conflict")]
        ConflictOptions,

        #endregion

        #region Login

        /// <summary>
        /// LoginFacebookButton logs as login_facebook. FacebookLogInButton further down is a
        /// different value, with facebook_log_in_button.
        /// </summary>
        [LogFieldValue("login_facebook")]
        LoginFacebookButton,

        #endregion

        #region Coedit

        [LogFieldValue("conflict")]
        Conflict,

        #endregion

        /// <summary>
        /// LorvinoToPez sits outside any region, between the Coedit and Import regions.
        /// </summary>
        [LogFieldValue("lorvino_to_pez")]
        LorvinoToPez,

        #region Import

        [LogFieldValue("lorvino_to_portable")]
        LorvinoToPortable,

        [LogFieldValue("pez_file_path")]
        PezFilePath,

        [LogFieldValue("portable_file_path")]
        PortableFilePath,

        [LogFieldValue("pez")]
        Pez,

        /// <summary>
        /// The string's word order differs from the member name: lorvino_instead_of_import_pez for
        /// LorvinoInsteadOfPezImport.
        /// </summary>
        [LogFieldValue("lorvino_instead_of_import_pez")]
        LorvinoInsteadOfPezImport,
        #endregion

        #region Connection

        [LogFieldValue("meetingservice")]
        MeetingService,

        #endregion Connection

        #region Pitches

        [LogFieldValue("landing_page_link")]
        LandingPageLink,

        [LogFieldValue("copy_link_button")]
        CopyLinkButton,

        [LogFieldValue("privacy_level")]
        PrivacyLevel,
        #endregion

        #region Share 

        [LogFieldValue("reusable_checkbox")]
        ReusableCheckbox,

        [LogFieldValue("add_collaborator")]
        AddCollaborator,

        [LogFieldValue("add_collaborator_popup")]
        AddCollaboratorPopup,

        [LogFieldValue("change_role")]
        ChangeRole,

        [LogFieldValue("share_dialog")]
        ShareDialog,
        #endregion

        #region Coedit
        [LogFieldValue("coedit")]
        Coedit,
        #endregion

        [LogFieldValue("folder_store")]
        FolderStore,

        [LogFieldValue("lorvino_card")]
        LorvinoCard,

        /// <summary>
        /// HelpButton logs as help_request_button, which builds on the help_request string of
        /// ActionLogFieldValues rather than on its own name.
        /// </summary>
        [LogFieldValue("help_request_button")]
        HelpButton,

        [LogFieldValue("logout_button")]
        LogoutButton,

        [LogFieldValue("pop_over")]
        PopOver,

        #region RightClickMenuItems
        #region Actions

        [LogFieldValue("present")]
        Present,

        [LogFieldValue("delete")]
        Delete,

        [LogFieldValue("rename")]
        Rename,

        [LogFieldValue("make_a_copy")]
        MakeACopy,

        [LogFieldValue("pez_export")]
        PezExport,

        [LogFieldValue("portable_export")]
        PortableExport,

        /// <summary>
        /// present, delete, rename, make_a_copy and add_to_folder are also ActionLogFieldValues
        /// strings, so the string alone does not show which enum it came from.
        /// </summary>
        [LogFieldValue("add_to_folder")]
        AddToFolder,

        [LogFieldValue("move_to_synced")]
        MoveToSynced,

        [LogFieldValue("move_to_local")]
        MoveToLocal,

        [LogFieldValue("url")]
        Url,
        #endregion
        #endregion

        [LogFieldValue("remote_session")]
        RemoteSession,

        #region Settings
        #region System Info
        [LogFieldValue("portable_platforms")]
        PortablePlatforms,
        #endregion
        #endregion

        /// <summary>
        /// migration is also the string of FeatureLogFieldValues.Migration.
        /// </summary>
        [LogFieldValue("migration")]
        Migration,

        #region Sidebar
        [LogFieldValue("lorvino_store")]
        LorvinoStore,

        [LogFieldValue("root_folder")]
        RootFolder,
        #endregion

        [LogFieldValue("templateupdate")]
        TemplateUpdate,

        #region Analytics

        [LogFieldValue("your_analytics_page")]
        YourAnalyticsPage,

        [LogFieldValue("create_link_analytics")]
        CreateLinkAnalytics,

        #endregion

        #region PitchConflictDialog

        /// <summary>
        /// PitchConflictDialog logs as offline_sync_conflict_dialog; no word of the member name
        /// appears in the string.
        /// </summary>
        [LogFieldValue("offline_sync_conflict_dialog")]
        PitchConflictDialog,
        #endregion

        #region Editor Loading

        [LogFieldValue("editor_loading_is_too_long")]
        EditorLoadingIsTooLong,

        [LogFieldValue("editor_loading_ready")]
        EditorLoadingReady,

        [LogFieldValue("editor_loading_assets_loaded")]
        EditorLoadingAssetsLoaded,

        [LogFieldValue("editor_loading_error")]
        EditorLoadingError,

        [LogFieldValue("webgl_init_error")]
        WebGLInitError,
        #endregion

        [LogFieldValue("share_via_link")]
        ShareViaLink,

        #region PortableFileCreationException

        [LogFieldValue("portable_file_creation_exception")]
        PortableFileCreationException,
        #endregion

        [LogFieldValue("confirm_revoke_dialog")]
        ConfirmRevokeDialog,

        [LogFieldValue("pdom_compatibility_check")]
        PdomCompatibilityCheck,

        [LogFieldValue("download_converted_media")]
        DownloadConvertedMedia,

        #region MyPlan

        [LogFieldValue("activate_button")]
        ActivateButton,

        [LogFieldValue("continue_as_free_button")]
        ContinueAsFreeButton,

        [LogFieldValue("upgrade_button")]
        UpgradeButton,

        [LogFieldValue("checklicense_button")]
        CheckLicenseButton,

        [LogFieldValue("getitnow_button")]
        GetItNowButton,

        /// <summary>
        /// These four popup and ribbon strings are identical to the FeatureLogFieldValues members
        /// of the same names.
        /// </summary>
        [LogFieldValue("trial_expired_popup")]
        TrialExpiredPopup,

        [LogFieldValue("license_expired_popup")]
        LicenseExpiredPopup,

        [LogFieldValue("trial_ribbon")]
        TrialRibbon,

        [LogFieldValue("license_expired_ribbon")]
        LicenseExpiredRibbon,

        [LogFieldValue("close_button")]
        CloseButton,
        #endregion

        #region Onboarding
        [LogFieldValue("onboarding_popup")]
        OnboardingPopup,

        [LogFieldValue("onboarding_tutorial_button")]
        OnboardingTutorialButton,

        [LogFieldValue("onboarding_close_button")]
        OnboardingCloseButton,
        #endregion

        [LogFieldValue("terms_of_use_dialog")]
        TermsOfUseDialog,

        [LogFieldValue("terms_of_use_link")]
        TermsOfUseLink,

        #region HTTP Request

        [LogFieldValue("http_request")]
        HttpRequest,

        [LogFieldValue("null_or_whitespace_response_string")]
        NullOrWhiteSpaceResponseString,

        [LogFieldValue("response")]
        Response,
        #endregion

        [LogFieldValue("editor_window")]
        EditorWindow,

        [LogFieldValue("privacy_popup")]
        PrivacyPopup,

        [LogFieldValue("flv_media")]
        FlvMedia,

        #region PDFExport

        /// <summary>
        /// pdf_export is also the string of FeatureLogFieldValues.PdfExport.
        /// </summary>
        [LogFieldValue("pdf_export")]
        PdfExport,

        #endregion

        [LogFieldValue("presenter_view")]
        PresenterView,

        [LogFieldValue("present_live")]
        PresentLive,

        #region Lorvino-To-PBIZW
        [LogFieldValue("lorvino_to_pbizw")]
        LorvinoToPbizw,
        #endregion

        [LogFieldValue("view_analytics")]
        ViewAnalytics,

        [LogFieldValue("details_view")]
        DetailsView,

        [LogFieldValue("paywall_popup")]
        PaywallPopup,

        /// <summary>
        /// These link strings run their words together (signupnowlink, forgotyourpasswordlink).
        /// ForgotPasswordLink further down is a distinct value, with forgot_password_link.
        /// </summary>
        [LogFieldValue("signupnowlink")]
        SignUpNowLink,

        [LogFieldValue("forgotyourpasswordlink")]
        ForgotYourPassword,

        [LogFieldValue("details")]
        Details,

        [LogFieldValue("insights")]
        Insights,

        #region Analytics

        [LogFieldValue("analytics_link")]
        AnalyticsLink,

        [LogFieldValue("create_link")]
        CreateLink,


        #endregion
        /// <summary>
        /// OfflinePage follows the end of the second Analytics region and belongs to no region.
        /// </summary>
        [LogFieldValue("offline_page")]
        OfflinePage,

        [LogFieldValue("analytics_graph")]
        AnalyticsGraph,
        #region SSO

        [LogFieldValue("sso_dialog")]
        SsoDialog,

        #endregion

        #region Settings
        [LogFieldValue("system_info")]
        SystemInfo,

        #endregion

        #region Quick Present

        [LogFieldValue("quick_present")]
        QuickPresent,

        [LogFieldValue("canvas")]
        Canvas,

        [LogFieldValue("full_screen_mode")]
        FullScreenMode,

        [LogFieldValue("quick_present_window")]
        QuickPresentWindow,

        #endregion

        [LogFieldValue("engine")]
        Engine,

        [LogFieldValue("lorvino_remote")]
        LorvinoRemote,

        #region Template Chooser
        [LogFieldValue("template_chooser_mode")]
        TemplateChooserMode,

        [LogFieldValue("template_thumbnail")]
        TemplateThumbnail,

        [LogFieldValue("template_live_preview")]
        TemplateLivePreview,
        #endregion

        #region MimeTypes
        /// <summary>
        /// Within this enum, button is used only here, under MimeTypes, though ActionLogFieldValues
        /// also has a member with that string.
        /// </summary>
        [LogFieldValue("button")]
        Button,

        [LogFieldValue("video")]
        Video,

        [LogFieldValue("youtube")]
        YouTube,

        [LogFieldValue("audio")]
        Audio,
        #endregion

        [LogFieldValue("skill_badge")]
        SkillBadge,

        [LogFieldValue("category_filter")]
        CategoryFilter,

        [LogFieldValue("color_filter")]
        ColorFilter,

        [LogFieldValue("login_status")]
        LoginStatus,

        [LogFieldValue("sync_step")]
        SyncStep,

        [LogFieldValue("access_level")]
        AccessLevel,

        [LogFieldValue("collaborator")]
        Collaborator,
        [LogFieldValue("data")]
        Data,
        [LogFieldValue("font_information")]
        FontInformation,
        [LogFieldValue("lorvino_descriptor")]
        LorvinoDescriptor,
        [LogFieldValue("user_storage_root_folder")]
        UserStorageRootFolder,
        [LogFieldValue("pbizw")]
        Pbizw,
        [LogFieldValue("generic")]
        Generic,
        [LogFieldValue("save_pez")]
        SavePez,
        [LogFieldValue("save_portable")]
        SavePortable,
        [LogFieldValue("portable")]
        Portable,
        /// <summary>
        /// None sits deep in the list, so its number is not 0 and it is not what an unset field
        /// holds.
        /// </summary>
        [LogFieldValue("none")]
        None,
        [LogFieldValue("keyword_text_box")]
        KeywordTextBox,
        [LogFieldValue("list")]
        List,
        [LogFieldValue("sidebar")]
        Sidebar,
        [LogFieldValue("lorvino_core")]
        LorvinoCore,
        [LogFieldValue("lorvino_preview")]
        LorvinoPreview,
        [LogFieldValue("refresh")]
        Refresh,
        [LogFieldValue("help")]
        Help,
        [LogFieldValue("logout")]
        Logout,
        [LogFieldValue("context_menu")]
        ContextMenu,
        [LogFieldValue("title")]
        Title,
        [LogFieldValue("dialog")]
        Dialog,
        [LogFieldValue("filechooser")]
        Filechooser,
        [LogFieldValue("prezio_pen")]
        PrezioPen,
        [LogFieldValue("lorvino_font_list")]
        LorvinoFontList,
        [LogFieldValue("language_drop_down")]
        LanguageDropDown,
        [LogFieldValue("lorvino_account")]
        LorvinoAccount,
        [LogFieldValue("authentication_monitoring")]
        AuthenticationMonitoring,
        [LogFieldValue("lorvino_sign_in_button")]
        LorvinoSignInButton,
        [LogFieldValue("facebook_log_in_button")]
        FacebookLogInButton,
        [LogFieldValue("forgot_password_link")]
        ForgotPasswordLink,
        [LogFieldValue("filterlist")]
        Filterlist,
        [LogFieldValue("js_fps_performance_results")]
        JsFpsPerformanceResults,
        [LogFieldValue("flash_fps_performance_results")]
        FlashFpsPerformanceResults,
        [LogFieldValue("lorvino_collaborator_role_dropdown")]
        LorvinoCollaboratorRoleDropdown,
        [LogFieldValue("lorvino_link")]
        LorvinoLink,
        [LogFieldValue("lorvino_privacy_level")]
        LorvinoPrivacyLevel,
        [LogFieldValue("copyright_check_box")]
        CopyrightCheckBox,
        [LogFieldValue("permission")]
        Permission,
        /// <summary>
        /// LORVINO has the same string as Lorvino above; only the member numbers differ.
        /// </summary>
        [LogFieldValue("lorvino")]
        LORVINO,
        /// <summary>
        /// presentation and Presentation below have names that differ only in case and identical
        /// strings. C# allows both because identifiers are case-sensitive.
        /// </summary>
        [LogFieldValue("presentation")]
        presentation,
        [LogFieldValue("prezz_name_text_box")]
        PrezzNameTextBox,
        [LogFieldValue("project_title_item")]
        ProjectTitleItem,
        [LogFieldValue("invalid_lorvino")]
        InvalidLorvino,
        [LogFieldValue("async_process")]
        AsyncProcess,
        [LogFieldValue("lorvino_file")]
        LorvinoFile,
        /// <summary>
        /// The underscore in the member name sits inside a longer snake_case string:
        /// terms_of_use_dialog_see_whats_new.
        /// </summary>
        [LogFieldValue("terms_of_use_dialog_see_whats_new")]
        TermsOfUseDialog_seeWhatsNew,
        [LogFieldValue("folder_title")]
        FolderTitle,
        [LogFieldValue("local_lorvino_list_search_box")]
        LocalLorvinoListSearchBox,

        [LogFieldValue("file")]
        File,

        [LogFieldValue("client")]
        Client,
        [LogFieldValue("coedit_sidebar")]
        CoeditSidebar,
        [LogFieldValue("desktop_core_lorvino")]
        DesktopCoreLorvino,
        /// <summary>
        /// Presentation has the same string as the lower-case member presentation above.
        /// </summary>
        [LogFieldValue("presentation")]
        Presentation,
        /// <summary>
        /// This is the last member, and its name equals its string. Members added after it keep all
        /// existing numbers unchanged.
        /// </summary>
        [LogFieldValue("desktop_client")]
        desktop_client,
    }
}
